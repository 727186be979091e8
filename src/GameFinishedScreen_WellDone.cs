/*
 * Level-complete screen that plays a fixed reveal sequence each time it is enabled.
 * InitializeSummaryData must be called before the screen is enabled, because OnEnable sums
 * diamondsData and Coordinator passes it to StarsCounter. Coordinator first saves the time record
 * and sets the level name. It then may show an interstitial ad and wait for it to close, plays the
 * logo, and runs the time count-up alongside the star-by-star reveal. Gift popups, a rate-this-app
 * prompt, the polaroid and the fade of the "+N" texts follow. A shared popup count makes each
 * later popup appear only when no earlier one was shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;

public class GameFinishedScreen_WellDone : GameFinishedScreen {

    public SkeletonLogoController logoController;
    public SVGImporter.SVGImage background;
    public GameObject newRecordTime, newRecordStars;
    public GameObject[] stars;
    public Text timeElapsedText, levelNameText, starsOverall, diamondsOverall, newStarsText, newDiamondsText;
    public Color statsColor;
    public Polaroid polaroid;
    public DiamondsTextUpdater diamondsUpdater;
    public GameObject timeWidget;

    /// <summary>
    /// Compared against the difference of Time.time values, so the unit is seconds of scaled game
    /// time.
    /// </summary>
    public float rateThisAppPopupInterval = 600f; // 10 min
    /// <summary>
    /// Static, so the value outlives this instance and every later well-done screen in the session
    /// sees it. Starting at 0 means the first prompt needs Time.time above the interval, e.g. 400
    /// &gt; 600 fails and no prompt appears.
    /// </summary>
    static float lastOpenTime = 0;

    /// <summary>
    /// Set only by InitializeSummaryData; diamondsData has one entry per revealed star, so its
    /// length must not exceed the stars array.
    /// </summary>
    private int[] diamondsData;
    private bool isNewRecord;
    private int newStars;
    private int newDiamonds;


    IEnumerator LogoAnimationSequence()
    {
        // PlayInAnimation returns the in-animation length, so the idle loop starts exactly when
        // the intro ends.
        yield return new WaitForSeconds(logoController.PlayInAnimation());
        logoController.PlayIdleAnimation();
    }

    IEnumerator BackgroundFadeIn()
    {
        yield break;
    }

    public void InitializeSummaryData(int[] diamondsData, bool isNewRecord, int newStars, int newDiamonds)
    {
        this.diamondsData = diamondsData;
        this.isNewRecord = isNewRecord;
        this.newStars = newStars;
        this.newDiamonds = newDiamonds;
    }

    /// <summary>
    /// Returns the elapsed time so Coordinator can hand the same value to TimeCounter after the
    /// record check has run.
    /// </summary>
    float InitializeTimeCounter()
    {
        float time = TimeManager.self.timeElapsed;

        float timeRecord = GameManager.GetLevelTimeRecord(LevelManager.self.loadedLevel);

        newRecordTime.SetActive(false);
        // A stored 0 means no record yet. Equal times also count as a record, so matching the
        // best time shows the badge and rewrites the same value.
        if (timeRecord <= 0f || time <= timeRecord)
        {
            newRecordTime.SetActive(true);
			GameManager.SetLevelTimeRecord (LevelManager.self.loadedLevel, time);
        }

        return time;
    }

    void InitializeLevelName()
    {
        levelNameText.text = LevelManager.findSelf.parsedLevelName;
    }

    public void SetPolaroidPhoto(Texture2D photo)
    {
        polaroid.SetPhoto(photo);
    }

    void InitializePolaroid()
    {
        polaroid.gameObject.SetActive(false);
    }

    /// <summary>
    /// Iterates diamondsData directly, so it needs InitializeSummaryData to have run; an empty
    /// array gives 0.
    /// </summary>
    int GetDiamondsSum()
    {
        var sum = 0;
        foreach (var i in diamondsData)
        {
            sum += i;
        }
        return sum;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Stopping first means re-enabling the screen restarts the sequence instead of running two
        // Coordinators side by side.
        StopAllCoroutines();
        StartCoroutine(Coordinator());

        // The offset is the negated sum of this level's per-star diamonds, set before the counter
        // refreshes so the refresh uses it.
        diamondsUpdater.SetOffset(-GetDiamondsSum());
        diamondsUpdater.UpdateCounter();

        SoundManager.PlayRandomSoundVariation("06_well_done", 1, 2);

        // destroy tutorial box if any
        var tutorial = FindObjectOfType<GameTutorial>();
        if (tutorial)
        {
            Destroy(tutorial.gameObject);
        }
    }

    IEnumerator TimeCounter(float targetTime)
    {
        timeWidget.SetActive(true);

        var duration = .5f;
        var time = 0f;
        while (time < duration)
        {
            // MoveTowards lands exactly on duration, so the last frame shows the full target time.
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            // Invariant culture guarantees '.' as the separator, so Split gives two parts; e.g.
            // 10.05 becomes "10.05", then "10:05s", then "1O:O5s" after zeros turn into the letter
            // O.
            var splitted = Mathf.Lerp(0, targetTime, time / duration).ToString("0.00", CultureInfo.InvariantCulture).Split('.');
            timeElapsedText.text = (splitted[0] + ":" + splitted[1].Substring(0, 2) + "s").Replace('0', 'O');
            yield return null;
        }
    }

    /// <summary>
    /// The parameter order is newDiamonds before newStars, and Coordinator passes them in that
    /// order. Child 0 of each star is its diamond effect and child 1 its skeleton.
    /// </summary>
    IEnumerator StarsCounter(int[] starsData, bool record, int newDiamonds = 0, int newStars = 0)
    {
        // initialize UI
        newRecordStars.SetActive(false);
        newDiamondsText.gameObject.SetActive(false);
        newStarsText.gameObject.SetActive(false);

        // Every star used is shown with its diamond icon hidden, so each icon appears only when
        // its own step below plays.
        for (int i = 0; i < starsData.Length; i++)
        {
            stars[i].gameObject.SetActive(true);
            // turn off diamond icons
            stars[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        if (newStars > 0)
        {
            newStarsText.gameObject.SetActive(true);
            newStarsText.color = statsColor;
            newStarsText.text = "+";
            newStarsText.text += newStars.ToString().Replace('0', 'O');
        }

        for (int i = 0; i < starsData.Length; i++)
        {
            var skel = stars[i].transform.GetChild(1);
            skel.gameObject.SetActive(true);

            SoundManager.PlayRandomSoundVariation("07_stars", 1, 2);

            // Each star takes 0.3 s in total, so three stars finish in about 0.9 s before the "+N
            // diamonds" text appears.
            yield return new WaitForSeconds(.15f);

            var dce = stars[i].transform.GetChild(0).GetComponent<DiamondsCollectionEffect>();
            dce.totalDiamonds = starsData[i];
            dce.gameObject.SetActive(true);
            var diamondsCount = starsData[i];
            dce.PlayAnimation(diamondsCount);

            yield return new WaitForSeconds(.15f);
        }

        if (newDiamonds > 0)
        {
            newDiamondsText.gameObject.SetActive(true);
            newDiamondsText.color = statsColor;
            newDiamondsText.text = "+";
            newDiamondsText.text += newDiamonds.ToString().Replace('0', 'O');
        }

        SoundManager.PlayRandomSoundVariation("08_stars_counter", 1, 2);
        // The record badge appears only after every star has been revealed.
        newRecordStars.SetActive(record);
    }

    IEnumerator TextFader(float duration, params Text[] texts)
    {
        var time = 0f;
        while (time < duration)
        {
            time = Mathf.MoveTowards(time, duration, Time.deltaTime);
            foreach (var t in texts)
            {
                // Alpha falls linearly from 1 to 0 over duration while the RGB stays statsColor.
                t.color = statsColor.GetWithAlpha((1f - (time / duration)));
            }
            yield return null;
        }
    }


    /// <summary>
    /// Set by the ad callback and polled by WaitForAdClose.
    /// </summary>
    bool adClosed = false;
    void OnAdClosed()
    {
        adClosed = true;
    }


    IEnumerator WaitForAdClose()
    {
        // Unscaled time keeps the timeout counting even if timeScale is 0 while the ad is up;
        // after 10 s the wait ends whether or not the ad reported closing.
        float timeout = 10f;
        float curTime = 0f;

        adClosed = false;
        while (!adClosed)
        {
            curTime += Time.unscaledDeltaTime;
            if (curTime > timeout)
            {
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator Coordinator()
    {
        // Counts the ad and gift popups; the rate prompt is allowed only while this stays 0.
        int popupsShown = 0;

        timeWidget.SetActive(false);

        polaroid.gameObject.SetActive(false);

        var time = InitializeTimeCounter();
        InitializeLevelName();

        StartCoroutine(BackgroundFadeIn());

        // free ad before animation
        yield return null;
        if ( AdsManager.findSelf.ShowInterstitial(OnAdClosed, AdsManager.INTERSITIAL_LOCATION_WELLDONE) )
        {
            yield return StartCoroutine(WaitForAdClose());
            popupsShown++;
        }

        yield return StartCoroutine(LogoAnimationSequence());
        // Not awaited, so the time count-up runs in parallel with the star reveal.
        StartCoroutine(TimeCounter(time));
        yield return StartCoroutine(StarsCounter(diamondsData, isNewRecord, newDiamonds, newStars));

        // Gifts are evaluated only when no ad was shown, but the last gift popup count is still
        // added either way.
        if (popupsShown == 0)
        {
            yield return GiftsManager.findSelf.EvaluateGifts();
        }
        popupsShown += GiftsManager.findSelf.GetLastGiftPopupsCount();

        // E.g. Time.time 900 with lastOpenTime 0: 900 − 0 > 600, so the prompt shows and
        // lastOpenTime becomes 900, blocking it until after 1500.
        if (popupsShown == 0 && Time.time - lastOpenTime > rateThisAppPopupInterval)
        {
            lastOpenTime = Time.time;
            ShopManager.ShowPopup_RateThisApp();
        }

        if (GameManager.IsScreenshotEnabled())
        {
            polaroid.gameObject.SetActive(true);
        }
        // The "+N" texts stay fully visible for 2 s and then fade out over 0.5 s.
        yield return new WaitForSeconds(2f);
        StartCoroutine(TextFader(.5f, newDiamondsText, newStarsText));
    }

}
