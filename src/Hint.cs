/*
 * Hint button that shows the player's hint count, with zeros written as the letter O, refreshed
 * every frame. On levels 01–03 it hides itself; elsewhere it shows a one-time "hint available"
 * popup, remembered through an ObscuredPrefs flag. A click spends one hint to reveal the level's
 * hint content and hide the button. If no hint is left, it opens the hint-pack purchase popup
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Hint : MonoBehaviour
{
    public Text countText;

    void UpdateCountText()
    {
        countText.text = GameManager.GetHintsCount().ToString().Replace('0', 'O');
    }

    List<string> excludedLevels = new List<string>(new[] { "01", "02", "03" });

    void OnEnable()
    {
        UIOnDragInstantiate<DragableObject>.OnObjectCreated += OnNewObjectCreated;

        UpdateCountText();

        // The subscription above happens first; SetActive(false) then runs OnDisable, which
        // removes it again.
        if (excludedLevels.Contains(LevelManager.levelToLoad))
        {
            gameObject.SetActive(false);
        }
        else
        {
            bool shownBefore = ObscuredPrefs.GetInt(PrefsPath.hintShown, 0) != 0;
            if (!shownBefore)
            {
                GameUI.findSelf.ShowHintAvialablePopup();
                ObscuredPrefs.SetInt(PrefsPath.hintShown, 1);
            }
        }
    }

    void OnDisable()
    {
        UIOnDragInstantiate<DragableObject>.OnObjectCreated -= OnNewObjectCreated;
    }

    void OnNewObjectCreated(DragableObject dragable, UIOnDragInstantiate<DragableObject> creator)
    {
    }

    void Update()
    {
        UpdateCountText();
    }

    public void OnHintButtonClicked()
    {
        // RemoveHint returns whether enough hints existed, and only on success is the hint content
        // revealed.
        bool enough = GameManager.RemoveHint(1);
        if (enough)
        {
            LevelManager.findSelf.hintContent.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            ShopManager.ShowPopup_BuyNewItem(GameManager.self.hintPack, null, false);
        }
    }
}
