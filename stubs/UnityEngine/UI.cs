// Stand-in for Unity's UI (UnityEngine.UI) and the standard image effects (UnityStandardAssets.ImageEffects): the state the scripts set.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Font font { get; set; }
    }

    public class Image : Behaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Sprite sprite { get; set; }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity = 0.375f;
    }
}
