using UnityEngine;

public class PopupDisplayEvent
{
}

public class PopupHideEvent
{
}

/// <summary>
/// On each popup: announces it when it shows; closing it stops the blur and removes it.
/// </summary>
public class Popup : MonoBehaviour
{
    void Start()
    {
        NotificationSystem.Publish(new PopupDisplayEvent());
    }

    public void Close()
    {
        BlurSystem.BlurStop();
        // Removed at once, so listeners of PopupHideEvent no longer see this popup.
        DestroyImmediate(gameObject);
        NotificationSystem.Publish(new PopupHideEvent());
    }
}
