/*
 * Opens a URL through Application.OpenURL, using m_urlAndroid in place of m_url whenever it is
 * non-empty.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public string m_url;
    public string m_urlAndroid;

    public void Open()
    {
        string url = m_url;
        if (!string.IsNullOrEmpty(m_urlAndroid))
            url = m_urlAndroid;

        Application.OpenURL(url);
    }
}
