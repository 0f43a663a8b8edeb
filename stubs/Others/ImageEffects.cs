// Stand-in for Unity's Standard Assets image effects: plain behaviours that a camera switches on
// and off. They render nothing here.
namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndScratches : UnityEngine.MonoBehaviour { }
    public class NoiseAndGrain : UnityEngine.MonoBehaviour { }
    public class MotionBlur : UnityEngine.MonoBehaviour { }
    public class SepiaTone : UnityEngine.MonoBehaviour { }
}
