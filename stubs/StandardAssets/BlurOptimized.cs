// Stand-in for the Standard Assets image effect UnityStandardAssets.ImageEffects.BlurOptimized:
// a camera effect that is only switched on and off here; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }
}
