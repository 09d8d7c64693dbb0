/*
 * Shows and hides a full-screen blur through static calls routed to the instance set in Awake.
 * BlurScreen writes one set of desaturate and colour values to the BlurBrightness on the main
 * camera and on the first camera tagged CameraUI, then turns both off and on again. BlurStop turns
 * them off and re-enables the UI camera. The mode shown is kept statically, so asking for it again
 * does nothing.
 */
using UnityEngine;

public class BlurSystem : MonoBehaviour
{
    private static BlurSystem _instance = null;
    private static BlurMode _blurMode;
    private BlurBrightness _blur;
    private BlurBrightness _blurUI;
    private Camera _cameraUI;

    /// <summary>
    /// One-shot request read by RenderImage: if true when a blur renders, the UI camera stays on.
    /// It is cleared by that render whenever a UI camera was found.
    /// </summary>
    public static bool m_ignoreCameraUIDisable;

    private BlurBrightness BlurUI
    {
        get
        {

            if (_blurUI == null)
            {
                InitBlurUI();
            }
            return _blurUI;
        }
    }

    void Awake()
    {
        _instance = this;
        _blurMode = BlurMode.NoBlur;
    }

    // Use this for initialization
    void Start()
    {
        _blur = Camera.main.GetComponent<BlurBrightness>();
        InitBlurUI();
    }

    private void InitBlurUI()
    {
        // Camera.allCameras holds only enabled cameras, and the first with the CameraUI tag wins;
        // when none matches, both fields keep their previous values.
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.gameObject.tag == "CameraUI")
            {
                _cameraUI = camera;
                _blurUI = camera.gameObject.GetComponent<BlurBrightness>();
                break;
            }
        }
    }

    void RenderImage()
    {
        _blur.enabled = true;

        if (_cameraUI != null)
        {
            _cameraUI.enabled = m_ignoreCameraUIDisable;
            m_ignoreCameraUIDisable = false;
        }

        if (BlurUI != null)
        {
            BlurUI.enabled = true;
        }
    }

    // Launch the blur screen shader
    public static void BlurScreen(BlurMode p_mode = BlurMode.Normal)
    {
        if (_instance != null && p_mode != BlurMode.NoBlur)
        {
            if (_blurMode != p_mode)
            {
                Color addColor = Color.black;
                Color multiplyColor = Color.white;
                float desaturate = 0;

                // Normal keeps the defaults (add black, multiply white, no desaturation).
                // Desaturate gives full grey with colour scaled to 0.9, and Dark only scales
                // colour to 0.85.
                if (p_mode == BlurMode.Desaturate)
                {
                    desaturate = 1;
                    multiplyColor = new Color(.9f, .9f, .9f, .9f);
                }
                else if (p_mode == BlurMode.Dark)
                {
                    multiplyColor = new Color(.85f, .85f, .85f, .85f);
                }

                if (_instance._blur != null)
                {
                    _instance._blur.m_desaturate = desaturate;
                    _instance._blur.m_addColor = addColor;
                    _instance._blur.m_multiplyColor = multiplyColor;
                }
                if (_instance.BlurUI != null)
                {
                    _instance.BlurUI.m_desaturate = desaturate;
                    _instance.BlurUI.m_addColor = addColor;
                    _instance.BlurUI.m_multiplyColor = multiplyColor;
                }

                // A blur of another mode keeps its frozen frame until disabled, so it is stopped
                // first and the new colours are captured again.
                _instance.DestroyImage();
                _instance.RenderImage();
            }

            _blurMode = p_mode;
        }
        else
        {
            BlurStop();
        }
    }

    // Stop the blur shader
    public static void BlurStop()
    {
        // Cleared even when no instance exists, so a later BlurScreen of any mode renders again.
        _blurMode = BlurMode.NoBlur;

        if (_instance != null)
        {
            _instance.DestroyImage();
        }
    }

    private void DestroyImage()
    {
        if (_blur != null)
        {
            _blur.enabled = false;
        }

        if (BlurUI != null)
        {
            BlurUI.enabled = false;
        }

        if (_cameraUI != null)
        {
            _cameraUI.enabled = true;
        }
    }
}
