// Stand-in for the Standard Assets twirl image effect: it keeps its angle and renders nothing.
namespace UnityStandardAssets.ImageEffects
{
    public class Twirl : UnityEngine.MonoBehaviour
    {
        public float angle;
    }
}
