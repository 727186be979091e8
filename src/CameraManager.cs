/*
 * Holds two inspector references and exposes them as static properties that read through findSelf,
 * so callers need no instance.
 */
using UnityEngine;

public class CameraManager : PersistentManager<CameraManager>
{
    public ScreenshotCapturer sc;
    public Camera desRenCam;

    public static Camera destructiblesRenderCamera { get { return findSelf.desRenCam; } }
    public static ScreenshotCapturer screenshotCapturer { get { return findSelf.sc; } }

    public override void Initialize()
    {
        base.Initialize();
    }
}
