/*
 * Binds the settings sliders to the color grading of one post-processing profile. Each handler
 * writes the slider value into its label and overrides the matching ColorGrading parameter. The
 * ColorGrading reference is taken in Start, so every handler assumes Start has already run, and on
 * quit the parameters are set back to neutral.
 */
using UnityEngine;
using static PlayerManager;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class PostProcessManager : MonoBehaviour
{
    public SettingsManager SettingsMaster;
    public PostProcessLayer PostprocessMaster;
    public PostProcessVolume Postprocessvolume;
    public PostProcessProfile Postprocessprofile;

    public Text T_Intensity;
    public Text T_Temperature;
    public Text T_Hueshift;
    public Text T_Saturation;
    public Text T_Contrast;
    public Text T_Red;
    public Text T_Green;
    public Text T_Blue;

    ColorGrading _colorGrading;

    // Use this for initialization
    void Start()
    {
        // Assumes ColorGrading is the profile's first setting; the cast throws if another effect
        // comes first.
        _colorGrading = (ColorGrading)Postprocessprofile.settings[0];
    }

    void OnApplicationQuit()
    {
        // Also resets hue shift, saturation and temperature, which the player's resetCameraColor
        // leaves unchanged.
        _colorGrading.colorFilter.Override(new Color(1, 1, 1));
        _colorGrading.hueShift.Override(0);
        _colorGrading.saturation.Override(0);
        _colorGrading.contrast.Override(0);
        _colorGrading.mixerRedOutRedIn.Override(100);
        _colorGrading.mixerGreenOutGreenIn.Override(100);
        _colorGrading.mixerBlueOutBlueIn.Override(100);
        _colorGrading.temperature.Override(0);
    }

    /// <summary>
    /// One slider drives all three filter channels, so a value of 0.5 gives a grey filter of (0.5,
    /// 0.5, 0.5) that dims the image evenly.
    /// </summary>
    public void onIntensitychange(Slider slider)
    {
        T_Intensity.text = slider.value.ToString();
        _colorGrading.colorFilter.Override(new Color(slider.value, slider.value, slider.value));
    }

    public void onTemperaturechange(Slider slider)
    {
        T_Temperature.text = slider.value.ToString();
        _colorGrading.temperature.Override(slider.value);
    }

    public void onHuechange(Slider slider)
    {
        T_Hueshift.text = slider.value.ToString();
        _colorGrading.hueShift.Override(slider.value);
    }

    public void onSaturationchange(Slider slider)
    {
        T_Saturation.text = slider.value.ToString();
        _colorGrading.saturation.Override(slider.value);
    }

    public void onContrastchange(Slider slider)
    {
        T_Contrast.text = slider.value.ToString();
        _colorGrading.contrast.Override(slider.value);
    }

    /// <summary>
    /// Each mixer handler sets only its channel's same-color input, the value that reset and quit
    /// restore to 100.
    /// </summary>
    public void onRedchange(Slider slider)
    {
        T_Red.text = slider.value.ToString();
        _colorGrading.mixerRedOutRedIn.Override(slider.value);
    }

    public void onGreenchange(Slider slider)
    {
        T_Green.text = slider.value.ToString();
        _colorGrading.mixerGreenOutGreenIn.Override(slider.value);
    }

    public void onBluechange(Slider slider)
    {
        T_Blue.text = slider.value.ToString();
        _colorGrading.mixerBlueOutBlueIn.Override(slider.value);
    }
}
