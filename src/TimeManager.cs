using UnityEngine;

/// <summary>
/// Level time: counts from the first piece taken from the bar until the last one is placed (or a
/// piece drops), shows it on the time widget and turns it into stars.
/// </summary>
public class TimeManager : PersistentManager<TimeManager> {

	private float m_timeElapsed = 0f;
	private bool counting = false;

	public float timeElapsed{
		get{
			return m_timeElapsed;
		}
	}

	public override void Initialize ()
	{
		base.Initialize ();
		counting = false;
		m_timeElapsed = 0f;
		UpdateTimeWidget ();
	}

	public void StartCounting(){
		counting = true;
	}

	public void StopCounting(){
		counting = false;
	}

	void Update(){
		if (counting) {
			m_timeElapsed += Time.deltaTime;
			UpdateTimeWidget ();
		}
	}

	void UpdateTimeWidget(){
		// The main menu has no GameUI.
		if (GameUI.findSelf) {
			GameUI.self.timeWidget.SetValue (m_timeElapsed);
		}
	}

	/// <summary>
	/// One star for each LevelSettings.timeForStars threshold not yet passed: three within the
	/// shortest time, none past the longest.
	/// </summary>
	public int GetCurrentStarsCount(){
		int stars = 0;
		foreach (float time in LevelSettings.self.timeForStars) {
			if (m_timeElapsed <= time) {
				stars++;
			}
		}
		return stars;
	}
}
