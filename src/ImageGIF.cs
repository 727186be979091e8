/*
 * Loops through the frames array at frameRate sprites per second, resizing the image to each
 * sprite. currentFrame survives re-enabling, so playback resumes where it stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageGIF : MonoBehaviour
{

    public Image targetGraphic;
    public Sprite[] frames;
    private int currentFrame;
    public int frameRate = 2;

    IEnumerator Animate()
    {
        while (true)
        {
            targetGraphic.sprite = frames[currentFrame];
            targetGraphic.SetNativeSize();
            // With frameRate 2 each frame is held for 0.5 s.
            yield return new WaitForSeconds(1f / frameRate);
            // Modulo wraps the index, e.g. with 4 frames index 3 goes back to 0.
            currentFrame = (currentFrame + 1) % frames.Length;
        }
    }

    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(Animate());
    }
}
