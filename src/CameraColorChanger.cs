/*
 * Animates a UI background from one color to the next through a per-instance copy of its material.
 * ChangeColor only queues colors. A coroutine started in Awake takes them one at a time, sets the
 * old and new colors on the material, drives _Position along the smoothing curve over
 * colorChangeTime, then records the new color as current. Requests made during a transition wait
 * their turn, and self holds whichever instance woke last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraColorChanger : MonoBehaviour
{
    // Background image
    public Image backgroundImage;
    private Material backgroundMaterial;

    public float colorChangeTime = 1;
    public float gradientLength = 1;
    public AnimationCurve smoothing;

    // Static instance
    public static CameraColorChanger self;

    private Queue<Color> colorQueue = new Queue<Color>();
    public Color currentColor = Color.white;

    private void InitializeMaterial()
    {
        // Works on a copy so that property changes do not reach other Images sharing the same
        // material asset.
        backgroundMaterial = Instantiate(backgroundImage.material);
        backgroundImage.material = backgroundMaterial;

        backgroundMaterial.SetColor("_BaseColor", currentColor);
        backgroundMaterial.SetColor("_TargetColor", currentColor);
        backgroundMaterial.SetFloat("_Position", -gradientLength);
    }

    private void Awake()
    {
        // Assign instance
        self = this;

        InitializeMaterial();
        StartCoroutine(ColorChangerRoutine());
    }

    IEnumerator ColorChangerRoutine()
    {
        while(true)
        {
            if(colorQueue.Count > 0)
            {
                Color targetColor = colorQueue.Dequeue();
                // Puts the new color in _BaseColor and the old one in _TargetColor, and resets
                // _Position to -gradientLength before the sweep.
                backgroundMaterial.SetColor("_BaseColor", targetColor);
                backgroundMaterial.SetColor("_TargetColor", currentColor);
                backgroundMaterial.SetFloat("_Position", -gradientLength);

                float time = 0;
                while(time < colorChangeTime)
                {
                    // MoveTowards clamps the last step to exactly colorChangeTime, so the curve is
                    // last evaluated at 1; with colorChangeTime 1 at 60 fps, that is about 60
                    // frames. Scaled deltaTime means a timeScale of 0 freezes the sweep.
                    time = Mathf.MoveTowards(time, colorChangeTime, Time.deltaTime);
                    float smoothTime = smoothing.Evaluate(time / colorChangeTime);
                    backgroundMaterial.SetFloat("_Position", smoothTime);
                    yield return null;
                }

                // If colorChangeTime is 0, the loop is skipped and the color is recorded with
                // _Position still at -gradientLength.
                currentColor = targetColor;
            }

            yield return null;
        }
    }

    public void ChangeColor(Color targetColor)
    {
        colorQueue.Enqueue(targetColor);
    }
}
