using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Total diamonds text shifted by an offset, refreshed every frame. A negative offset shows the
/// counter lowered by diamonds still being collected.
/// </summary>
public class DiamondsTextUpdater : MonoBehaviour {

	public Text text;

	private int offset = 0;

	public void SetOffset(int offset)
	{
		this.offset = offset;
	}

	public int GetOffset()
	{
		return offset;
	}

	public void UpdateCounter()
	{
		text.text = (GameManager.GetDiamondsCount() + offset).ToString().Replace('0', 'O');
	}

	void OnEnable()
	{
		UpdateCounter();
	}

	void Update()
	{
		UpdateCounter();
	}
}
