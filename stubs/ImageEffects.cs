// Stand-in for Unity Standard Assets' image effects (UnityStandardAssets.ImageEffects): plain camera
// components with the fields TokuseiControl sets; they draw nothing.
namespace UnityStandardAssets.ImageEffects
{
    public class SepiaTone : UnityEngine.MonoBehaviour { }

    public class SunShafts : UnityEngine.MonoBehaviour
    {
        public float sunShaftIntensity;
    }

    public class BloomOptimized : UnityEngine.MonoBehaviour
    {
        public float intensity;
    }

    public class MotionBlur : UnityEngine.MonoBehaviour { }

    public class NoiseAndGrain : UnityEngine.MonoBehaviour
    {
        public float intensityMultiplier;
    }

    public class Twirl : UnityEngine.MonoBehaviour
    {
        public float angle;
    }

    public class Grayscale : UnityEngine.MonoBehaviour { }
}
