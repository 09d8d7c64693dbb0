using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes behind a fade: fade out, run the action, fade in.
/// </summary>
public class SceneSystem : Singleton<SceneSystem>
{
    public float m_fadeDuration = 0.25f;

    private bool _fading;

    /// <summary>
    /// Pools are cleared inside the fade, just before the scene loads, as LoadScene.Load does.
    /// </summary>
    public static void Load(string p_sceneName)
    {
        StartFadeInOut(() => {
            PoolManager.ClearAll();
            SceneManager.LoadScene(p_sceneName);
        });
    }

    /// <summary>
    /// Ignored while a fade runs, so a second tap during the fade loads nothing more.
    /// </summary>
    public static void StartFadeInOut(Action p_action)
    {
        if (!Instance._fading)
        {
            Instance.StartCoroutine(Instance.FadeInOut(p_action));
        }
    }

    private IEnumerator FadeInOut(Action p_action)
    {
        _fading = true;
        yield return new WaitForSeconds(m_fadeDuration);
        p_action();
        yield return new WaitForSeconds(m_fadeDuration);
        _fading = false;
    }
}
