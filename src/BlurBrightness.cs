/*
 * Camera image effect that blurs and tints the camera's picture once and then freezes it. On the
 * first rendered frame the image is downsampled, color-adjusted and blurred into a cached texture.
 * After that the camera stops drawing its scene and every frame just copies the cache. Start and
 * each OnRenderImage call CheckResources, which checks platform support and builds or reuses the
 * blur material, disabling the component when unsupported. Disabling releases the cache and
 * restores the camera, so re-enabling takes a fresh snapshot.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
[RequireComponent (typeof (Camera))]
public class BlurBrightness : MonoBehaviour
{
    [Range (0.0f, 1.0f)]
    public float m_desaturate = 0.0f;

    public Color m_multiplyColor = Color.white;

    public Color m_addColor = Color.black;

    /// <summary>
    /// Each step halves the blur resolution. 0 keeps full size, and 2 renders at a quarter of each
    /// side.
    /// </summary>
    [Range (0, 2)]
    public int m_downsample = 1;

    [Range (0.0f, 10.0f)]
    public float m_blurSize = 3.0f;

    [Range (1, 4)]
    public int m_blurIterations = 2;

    public BlurType m_blurType = BlurType.Standard;

    public Shader m_blurShader = null;

    private bool _supportHDRTextures = true;

    private bool _isSupported = true;

    private RenderTexture _renderTexture;

    private Material _blurMaterial = null;

    private Camera _camera;

    /// <summary>
    /// Camera settings saved when the snapshot is taken. Null means nothing needs restoring.
    /// </summary>
    private int? _cameraCullingMask;

    private CameraClearFlags? _cameraClearFlags;

    private bool _supportDX11 = false;


    /// <summary>
    /// Returns the existing material when it already uses this supported shader. A missing shader
    /// disables the component, an unsupported one marks it unsupported, and otherwise a new unsaved
    /// material is built.
    /// </summary>
    private Material CheckShaderAndCreateMaterial (Shader p_s, Material p_m2Create)
    {
        if (!p_s)
        {
            Debug.Log ("Missing shader in " + ToString ());
            enabled = false;
            return null;
        }

        if (p_s.isSupported && p_m2Create && p_m2Create.shader == p_s)
        {
            return p_m2Create;
        }

        if (!p_s.isSupported)
        {
            NotSupported ();
            Debug.Log ("The shader " + p_s.ToString () + " on effect " + ToString () + " is not supported on this platform!");
            return null;
        }
        else
        {
            p_m2Create = new Material (p_s);
            p_m2Create.hideFlags = HideFlags.DontSave;

            if (p_m2Create)
            {
                return p_m2Create;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Same checks as CheckShaderAndCreateMaterial, but never changes the component's enabled
    /// state.
    /// </summary>
    private Material CreateMaterial (Shader p_s, Material p_m2Create)
    {
        if (!p_s)
        {
            Debug.Log ("Missing shader in " + ToString ());
            return null;
        }

        if (p_m2Create && (p_m2Create.shader == p_s) && (p_s.isSupported))
        {
            return p_m2Create;
        }

        if (!p_s.isSupported)
        {
            return null;
        }
        else
        {
            p_m2Create = new Material (p_s);
            p_m2Create.hideFlags = HideFlags.DontSave;

            if (p_m2Create)
            {
                return p_m2Create;
            }
            else
            {
                return null;
            }
        }
    }

    private void Awake ()
    {
        _camera = GetComponent<Camera> ();
    }

    void OnEnable ()
    {
        _isSupported = true;
    }

    private bool CheckSupport ()
    {
        return CheckSupport (false);
    }

    private void Start ()
    {
        CheckResources ();
    }

    /// <summary>
    /// Also refreshes the HDR and DX11 flags. Asking for depth turns on the camera's depth texture.
    /// </summary>
    private bool CheckSupport (bool p_needDepth)
    {
        _isSupported = true;
        _supportHDRTextures = SystemInfo.SupportsRenderTextureFormat (RenderTextureFormat.ARGBHalf);
        _supportDX11 = SystemInfo.graphicsShaderLevel >= 50 && SystemInfo.supportsComputeShaders;

        if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
        {
            NotSupported ();
            return false;
        }

        if (p_needDepth && !SystemInfo.SupportsRenderTextureFormat (RenderTextureFormat.Depth))
        {
            NotSupported ();
            return false;
        }

        if (p_needDepth)
        {
            GetComponent<Camera> ().depthTextureMode |= DepthTextureMode.Depth;
        }

        return true;
    }

    private bool CheckSupport (bool p_needDepth, bool p_needHdr)
    {
        if (!CheckSupport (p_needDepth))
        {
            return false;
        }

        if (p_needHdr && !_supportHDRTextures)
        {
            NotSupported ();
            return false;
        }

        return true;
    }

    private bool Dx11Support ()
    {
        return _supportDX11;
    }

    private void ReportAutoDisable ()
    {
        Debug.LogWarning ("The image effect " + ToString () + " has been disabled as it's not supported on the current platform.");
    }

    private bool CheckShader (Shader p_s)
    {
        Debug.Log ("The shader " + p_s.ToString () + " on effect " + ToString () + " is not part of the Unity 3.2+ effects suite anymore. For best performance and quality, please ensure you are using the latest Standard Assets Image Effects (Pro only) package.");

        if (!p_s.isSupported)
        {
            NotSupported ();
            return false;
        }
        else
        {
            return false;
        }
    }

    private void NotSupported ()
    {
        enabled = false;
        _isSupported = false;
    }

    /// <summary>
    /// Runs every frame from OnRenderImage, and the material shortcut keeps this cheap once built.
    /// The CheckSupport result is ignored here because failures show up through _isSupported.
    /// </summary>
    private bool CheckResources ()
    {
        CheckSupport (false);

        _blurMaterial = CheckShaderAndCreateMaterial (m_blurShader, _blurMaterial);

        if (!_isSupported)
        {
            ReportAutoDisable ();
        }

        return _isSupported;
    }

    void OnDisable ()
    {
        // A destroyed material tests false in Unity, so the next CheckResources creates a new one.
        if (_blurMaterial)
        {
            DestroyImmediate (_blurMaterial);
        }

        if (_renderTexture != null)
        {
            RenderTexture.ReleaseTemporary (_renderTexture);
            _renderTexture = null;
        }

        if (_camera != null)
        {
            if (_cameraCullingMask != null)
            {
                _camera.cullingMask = _cameraCullingMask.Value;
                _cameraCullingMask = null;
            }

            if (_cameraClearFlags != null)
            {
                _camera.clearFlags = _cameraClearFlags.Value;
                _cameraClearFlags = null;
            }
        }
    }

    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        // When unsupported, the frame passes through unchanged.
        if (CheckResources () == false)
        {
            Graphics.Blit (source, destination);
            return;
        }

        // The work below runs only when no snapshot exists. Changes to the color, blur or
        // downsample fields therefore take effect only after the component is disabled and enabled
        // again.
        if (_renderTexture == null)
        {
            // With m_downsample 1, widthMod = 1/2 = 0.5, and m_blurSize 3 gives a spread of (1.5,
            // -1.5).
            var widthMod = 1.0f / (1.0f * (1 << m_downsample));

            _blurMaterial.SetColor ("_MultiplyColor", m_multiplyColor);
            _blurMaterial.SetColor ("_AddColor", m_addColor);
            _blurMaterial.SetFloat ("_Desaturate", m_desaturate);
            _blurMaterial.SetVector ("_Parameter", new Vector4 (m_blurSize * widthMod, -m_blurSize * widthMod, 0.0f, 0.0f));
            source.filterMode = FilterMode.Bilinear;

            // A 1920×1080 source at downsample 1 becomes 960×540.
            var renderWidth = source.width >> m_downsample;
            var renderHeight = source.height >> m_downsample;

            _renderTexture = RenderTexture.GetTemporary (renderWidth, renderHeight, 0, source.format);
            _renderTexture.filterMode = FilterMode.Bilinear;

            // Pass 0 downsamples into the first temporary. Each iteration then runs two blur
            // passes.
            Graphics.Blit (source, _renderTexture, _blurMaterial, 0);

            // Non-standard blur types use passes 3 and 4 instead of 1 and 2.
            var passOffs = m_blurType == BlurType.Standard ? 0 : 2;

            for (int i = 0; i < m_blurIterations; i++)
            {
                // Each iteration widens the spread by one more. With a spread of 1.5, iteration 1
                // uses (2.5, -2.5).
                float iterationOffs = (i * 1.0f);
                _blurMaterial.SetVector ("_Parameter", new Vector4 (m_blurSize * widthMod + iterationOffs, -m_blurSize * widthMod - iterationOffs, 0.0f, 0.0f));

                RenderTexture rt = RenderTexture.GetTemporary (renderWidth, renderHeight, 0, source.format);
                rt.filterMode = FilterMode.Bilinear;
                Graphics.Blit (_renderTexture, rt, _blurMaterial, 1 + passOffs);
                // Each pass writes to a new temporary and releases the old one, so only the latest
                // texture stays held.
                RenderTexture.ReleaseTemporary (_renderTexture);
                _renderTexture = rt;

                rt = RenderTexture.GetTemporary (renderWidth, renderHeight, 0, source.format);
                rt.filterMode = FilterMode.Bilinear;
                Graphics.Blit (_renderTexture, rt, _blurMaterial, 2 + passOffs);
                RenderTexture.ReleaseTemporary (_renderTexture);
                _renderTexture = rt;
            }

            // Drawing nothing and clearing to a solid color stops the scene rendering behind the
            // frozen image. OnDisable restores both values.
            if (_camera != null)
            {
                _cameraCullingMask = _camera.cullingMask;
                _camera.cullingMask = 0;

                _cameraClearFlags = _camera.clearFlags;
                _camera.clearFlags = CameraClearFlags.SolidColor;
            }
        }

        Graphics.Blit (_renderTexture, destination);
    }
}
