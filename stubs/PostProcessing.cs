// Stand-in for Unity's post-processing package (UnityEngine.Rendering.PostProcessing). It is not
// its code: only the members that the scripts in src/ use. The profile holds the values; nothing
// is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;

        public ParameterOverride(T value) { this.value = value; }

        public void Override(T x)
        {
            overrideState = true;
            value = x;
        }
    }

    public class PostProcessEffectSettings : Object { }

    /// <summary>Starts at neutral grading: white filter, no shift, direct mixer channels at 100.</summary>
    public class ColorGrading : PostProcessEffectSettings
    {
        public ParameterOverride<Color> colorFilter = new ParameterOverride<Color>(Color.white);
        public ParameterOverride<float> temperature = new ParameterOverride<float>(0);
        public ParameterOverride<float> hueShift = new ParameterOverride<float>(0);
        public ParameterOverride<float> saturation = new ParameterOverride<float>(0);
        public ParameterOverride<float> contrast = new ParameterOverride<float>(0);
        public ParameterOverride<float> mixerRedOutRedIn = new ParameterOverride<float>(100);
        public ParameterOverride<float> mixerGreenOutGreenIn = new ParameterOverride<float>(100);
        public ParameterOverride<float> mixerBlueOutBlueIn = new ParameterOverride<float>(100);
    }

    public class PostProcessProfile : Object
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
    }

    public class PostProcessLayer : MonoBehaviour { }

    public class PostProcessVolume : MonoBehaviour { }
}
