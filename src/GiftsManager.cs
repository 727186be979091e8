/*
 * Decides which single reward or offer popup to show, based on total play time and on timers
 * measured against Time.time. EvaluateGifts stops any coordinator still running on this component,
 * then waits for a fresh pass of GiftsCoordinator. A pass tries the chicken unlock, then the music
 * unlock, then the special offer and then the Facebook popup. It waits while each shown popup
 * stays active in the hierarchy.
 */
using System.Collections;
using UnityEngine;

public class GiftsManager : PersistentManager<GiftsManager>
{
    public float timeToUnlockChicken = 420f;
    public float timeToUnlockMusic = 900f;
    public float specialOfferFirstTime = 600f;
    public float specialOfferInterval = 1200f;
    public float timeToShowFacebook = 720f;

    public Przecinak chicken;
    public MusicItem music;
    public MusicItem facebookMusic;

    private float nextSpecialOfferTime;
    private float nextShowFacebookPopupTime;

    private bool initialized;

    private int giftPopups;

    bool chickenUnlocked
    {
        get { return GameManager.IsItemUnlocked(chicken.shopID); }
    }

    bool musicUnlocked
    {
        get { return GameManager.IsItemUnlocked(music.shopID); }
    }

    bool facebookMusicUnlocked
    {
        get { return GameManager.IsItemUnlocked(facebookMusic.shopID); }
    }

    public override void Initialize()
    {
        base.Initialize();
        // The first timers are set only on the first Initialize, so later calls keep the schedule
        // that is already running.
        if (!initialized)
        {
            initialized = true;
            nextSpecialOfferTime = specialOfferFirstTime;
            nextShowFacebookPopupTime = timeToShowFacebook;
        }
    }

    public int GetLastGiftPopupsCount()
    {
        return giftPopups;
    }

    IEnumerator GiftsCoordinator()
    {
        // giftPopups counts only the special offer and Facebook popups shown in this pass; the two
        // unlock popups end the pass without being counted.
        giftPopups = 0;
        float timeInGame = PersistentManager<GameManager>.findSelf.GetTotalTimeInGame();
        #region chicken
        // With the default 420 seconds, a player at 430 seconds of total game time gets the
        // chicken unlocked, and the pass ends once its popup closes.
        if (!chickenUnlocked && timeInGame >= timeToUnlockChicken)
        {
            GameManager.UnlockItem(chicken.shopID);
            GameObject popup = ShopManager.ShowPopup_UnlockedChicken();
            while (popup.activeInHierarchy)
                yield return null;
            yield break;
        }
        #endregion

        #region Music
        if (!musicUnlocked && timeInGame >= timeToUnlockMusic)
        {
            GameManager.UnlockItem(music.shopID);
            GameObject popup = ShopManager.ShowPopup_UnlockedMusic();
            while(popup.activeInHierarchy)
                yield return null;
            yield break;
        }
        #endregion

        #region SpecialOffer
        // This branch has no yield break, so after the offer closes the Facebook check runs in the
        // same pass. At default values the first offer can appear at 600 seconds, and closing it
        // at 700 schedules the next one for 1900.
        if (
            ShopManager.SpecialOfferPartsUnlocked() == 0 &&
            Purchaser.IsInitialized() &&
            Time.time >= nextSpecialOfferTime
            )
        {
            giftPopups++;
            GameObject popup = ShopManager.ShowPopup_SpecialOffer();
            while (popup.activeInHierarchy)
                yield return null;
            nextSpecialOfferTime = Time.time + specialOfferInterval;
        }
        #endregion

        #region Facebook Music
        if (!facebookMusicUnlocked && Time.time >= nextShowFacebookPopupTime)
        {
            giftPopups++;
            GameObject popup = ShopManager.ShowPopup_JoinOnFacebook(facebookMusic);
            while (popup.activeInHierarchy)
                yield return null;
            nextShowFacebookPopupTime = Time.time + timeToShowFacebook;
            yield break;
        }
        #endregion
    }

    public void OpenShopWithChicken()
    {
        PersistentManager<ShopManager>.findSelf.Open();
        PersistentManager<ShopManager>.findSelf.OpenCuttersShopAt(chicken, true);
    }

    public void OpenShopWithMusic()
    {
        PersistentManager<ShopManager>.findSelf.Open();
        PersistentManager<ShopManager>.findSelf.OpenMusicShopAt(music, true);
    }

    public void OpenShopWithMusicFacebook()
    {
        PersistentManager<ShopManager>.findSelf.Open();
        PersistentManager<ShopManager>.findSelf.OpenMusicShopAt(facebookMusic, true);
    }

    public IEnumerator EvaluateGifts()
    {
        StopAllCoroutines();
        yield return StartCoroutine(GiftsCoordinator());
    }
}
