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

    public static void StartFadeInOut(Action p_action)
    {
        Instance.StartCoroutine(Instance.FadeInOut(p_action));
    }

    private IEnumerator FadeInOut(Action p_action)
    {
        yield return new WaitForSeconds(m_fadeDuration);
        p_action();
        yield return new WaitForSeconds(m_fadeDuration);
    }
}
