using System.IO;
using UnityEngine;

/// <summary>
/// Renders a view to a PNG file that can be shared.
/// </summary>
public static class ScreenshotSystem
{
    public static string FilePath()
    {
        return Application.persistentDataPath + "/screenshot.png";
    }

    /// <summary>
    /// A copy of the view is rendered through its camera, or the main camera when it has none.
    /// </summary>
    public static void CaptureScreenshot(GameObject p_view)
    {
        GameObject view = Object.Instantiate(p_view);
        Camera camera = view.GetComponentInChildren<Camera>();
        if (camera == null)
        {
            camera = Camera.main;
        }

        RenderTexture renderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height);
        camera.targetTexture = renderTexture;
        camera.Render();
        RenderTexture.active = renderTexture;

        Texture2D picture = new Texture2D(Screen.width, Screen.height);
        picture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        picture.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);
        Object.DestroyImmediate(view);

        File.WriteAllBytes(FilePath(), picture.EncodeToPNG());
    }
}
