// Stand-in for Unity's standard image effects: renderer parts, so each is an empty behaviour that
// can only be switched on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Antialiasing : MonoBehaviour { }
    public class VignetteAndChromaticAberration : MonoBehaviour { }
    public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }
    public class ScreenSpaceAmbientObscurance : MonoBehaviour { }
    public class Bloom : MonoBehaviour { }
}
