/*
 * Draws a smoothed frame time and frame rate in the top-right corner with immediate-mode GUI.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{

    float deltaTime = 0.0f;
    private GUIStyle style;

    private Rect rect;

    private void Awake()
    {
        // The label height and font size are both 2% of screen height, fixed in Awake, so 1080
        // pixels gives 21.
        int w = Screen.width, h = Screen.height;

        rect = new Rect(0, 0, w, h * 2 / 100);
        style = new GUIStyle();

        style.alignment = TextAnchor.UpperRight;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
    }


    void Update()
    {
        // This is a moving average that moves 10% toward the latest delta each frame, so an
        // average of 0.020 and a 0.030 frame give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
