using UnityEngine;

/// <summary>
/// Touch input: a touch while the game has not started starts it and hides the control hint.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static bool Touching
    {
        get; private set;
    }

    void Update()
    {
        bool wasTouching = Touching;
        Touching = Input.touchCount > 0 || Input.GetMouseButton(0);

        if (Touching && !wasTouching && !GameController.Started)
        {
            GameController.StartGame();
            ControlHint.Hide();
        }
    }
}
