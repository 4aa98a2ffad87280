/*
 * Switches the shader on mesh4ds's shared material between color-replacement and plain variants
 * and keeps the UI in step with it. Toggleshader advances a small state machine chosen by Unlit,
 * then setshader applies the matching shader, toggle-button sprite, panes and sliders; any state
 * change must go through setshader to take effect. Four color pickers follow one rule, tracked by
 * four flags: opening one closes the others. Update copies the open picker's color into its shader
 * property and tints the button that opened it, and the slider handlers push their values straight
 * into shader properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorReplacmentManager : MonoBehaviour
{

    public SettingsManager SettingsMaster;

    public RectTransform Controlpane;
    public RectTransform Colorpane;
    public GameObject mesh4ds;
    public Button Button_ToggleSetup;
    public Sprite
        Sprite_Setupmetallic,
        Sprite_Setupspecular,
        Sprite_NoReplace;

    public Shader
        S_ColorReplace_Metallic,
        S_ColorReplace_Specular,
        S_NoColorReplacer_Lit;

    public Sprite Sprite_SetupUnlit;
    public Shader S_UnlitColorReplace,
        S_Unlit;

    public enum ColorReplaceshaders
    {
        metallic,
        specular,
        lit,
        donot
    }

    public enum UnlitColorReplaceshaders
    {
        replace,
        donot
    }
    /// <summary>
    /// State of the unlit cycle. It starts at donot, so the first toggle while Unlit is true
    /// selects the replacing shader.
    /// </summary>
    private UnlitColorReplaceshaders _UCRS = UnlitColorReplaceshaders.donot;
    /// <summary>
    /// Selects which cycle Toggleshader and setshader use; the other cycle's state is kept
    /// untouched while this is set.
    /// </summary>
    public bool Unlit = true;

    /// <summary>
    /// State of the lit cycle. It starts at lit, so the first toggle while Unlit is false selects
    /// metallic.
    /// </summary>
    private ColorReplaceshaders Colorreplacer = ColorReplaceshaders.lit;

    /// <summary>
    /// Advances the active cycle one step and applies it. Unlit mode flips between replace and
    /// donot. Lit mode goes metallic, specular, lit, then back to metallic, and donot also moves to
    /// metallic.
    /// </summary>
    public void Toggleshader()
    {
        if (Unlit)
        {
            switch (_UCRS)
            {
                case UnlitColorReplaceshaders.replace:
                    _UCRS = UnlitColorReplaceshaders.donot;
                    break;
                case UnlitColorReplaceshaders.donot:
                    _UCRS = UnlitColorReplaceshaders.replace;
                    break;
            }
        }
        else
        {
            switch (Colorreplacer)
            {
                case ColorReplaceshaders.metallic:
                    Colorreplacer = ColorReplaceshaders.specular;
                    break;
                case ColorReplaceshaders.specular:
                    Colorreplacer = ColorReplaceshaders.lit;
                    break;
                case ColorReplaceshaders.lit:
                    Colorreplacer = ColorReplaceshaders.metallic;
                    break;
                case ColorReplaceshaders.donot:
                    Colorreplacer = ColorReplaceshaders.metallic;
                    break;
            }
        }
        // Without this call only the state changes, and the material and UI keep showing the
        // previous setup.
        setshader();
    }

    /// <summary>
    /// Applies the current state: it assigns the shader, swaps the toggle button's sprite, and
    /// shows or hides the control pane, color pane and per-property widgets to match what that
    /// shader exposes.
    /// </summary>
    public void setshader()
    {
        if (Unlit)
        {
            switch (_UCRS)
            {
                case UnlitColorReplaceshaders.replace://unlit color replace
                    mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = S_UnlitColorReplace;
                    Button_ToggleSetup.gameObject.GetComponent<Image>().sprite = Sprite_SetupUnlit;
                    Controlpane.gameObject.SetActive(true);
                    Colorpane.gameObject.SetActive(false);

                    // Unlit replacement has no metallic, specular, smoothness or emission inputs,
                    // so all of those widgets are hidden.
                    Slider_Metallic.gameObject.SetActive(false);
                    Text_Metallic.gameObject.SetActive(false);
                    Slider_Specular.gameObject.SetActive(false);
                    Text_Specular.gameObject.SetActive(false);
                    Slider_Smoothness.gameObject.SetActive(false);
                    Text_Smoothness.gameObject.SetActive(false);
                    Button_SpecularColor.gameObject.SetActive(false);
                    Button_EmissionColor.gameObject.SetActive(false);
                    break;
                case UnlitColorReplaceshaders.donot://unlit
                    mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = S_Unlit;
                    Button_ToggleSetup.gameObject.GetComponent<Image>().sprite = Sprite_NoReplace;
                    // Only the two panes are switched here; slider and button visibility stay as
                    // the previous state left them.
                    Controlpane.gameObject.SetActive(false);
                    Colorpane.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            switch (Colorreplacer)
            {
                // Metallic setup shows the metallic and smoothness sliders and the emission
                // button, and hides the specular slider and the specular color button.
                case ColorReplaceshaders.metallic:
                    mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = S_ColorReplace_Metallic;
                    Button_ToggleSetup.gameObject.GetComponent<Image>().sprite = Sprite_Setupmetallic;
                    Controlpane.gameObject.SetActive(true);
                    Slider_Metallic.gameObject.SetActive(true);
                    Text_Metallic.gameObject.SetActive(true);

                    Slider_Specular.gameObject.SetActive(false);
                    Text_Specular.gameObject.SetActive(false);

                    Button_SpecularColor.gameObject.SetActive(false);

                    Colorpane.gameObject.SetActive(false);
                    Button_EmissionColor.gameObject.SetActive(true);

                    Slider_Smoothness.gameObject.SetActive(true);
                    Text_Smoothness.gameObject.SetActive(true);

                    break;
                // Specular setup mirrors metallic, but swaps the metallic slider for the specular
                // slider and also shows the specular color button.
                case ColorReplaceshaders.specular:
                    mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = S_ColorReplace_Specular;
                    Button_ToggleSetup.gameObject.GetComponent<Image>().sprite = Sprite_Setupspecular;
                    Controlpane.gameObject.SetActive(true);
                    Slider_Metallic.gameObject.SetActive(false);
                    Text_Metallic.gameObject.SetActive(false);
                    Slider_Specular.gameObject.SetActive(true);
                    Text_Specular.gameObject.SetActive(true);

                    Button_SpecularColor.gameObject.SetActive(true);

                    Colorpane.gameObject.SetActive(false);
                    Button_EmissionColor.gameObject.SetActive(true);

                    Slider_Smoothness.gameObject.SetActive(true);
                    Text_Smoothness.gameObject.SetActive(true);
                    break;
                // Plain lit shader has no replacement controls, so only the color pane is shown.
                case ColorReplaceshaders.lit:
                    mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = S_NoColorReplacer_Lit;
                    Button_ToggleSetup.gameObject.GetComponent<Image>().sprite = Sprite_NoReplace;
                    
                    Controlpane.gameObject.SetActive(false);
                    Colorpane.gameObject.SetActive(true);
                    break;
                // Uses the same shader and sprite as lit, but hides both panes.
                case ColorReplaceshaders.donot:
                    mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = S_NoColorReplacer_Lit;
                    Button_ToggleSetup.gameObject.GetComponent<Image>().sprite = Sprite_NoReplace;
                    Controlpane.gameObject.SetActive(false);
                    Colorpane.gameObject.SetActive(false);
                    break;
            }
        }
    }

    public Button Button_InputColor,
        Button_ReplacementColor,
        Button_EmissionColor,
        Button_SpecularColor;

    /// <summary>
    /// Flags for which picker is open, in the order input, replacement, emission, specular. At most
    /// one is true, because each opener calls hideall before setting its own flag.
    /// </summary>
    bool ai = false,
        ar = false,
        ae = false,
        aS = false;

    public Slider Slider_Metallic;
    public Slider Slider_Specular;
    public Slider Slider_Smoothness;
    public Text Text_Metallic;
    public Text Text_Specular;
    public Text Text_Smoothness;

    public FlexibleColorPicker Input_Picker;
    public FlexibleColorPicker Replacement_Picker;
    public FlexibleColorPicker Emission_Picker;
    public FlexibleColorPicker Specular_Picker;

    /// <summary>
    /// Closes every picker and clears all four flags. The openers rely on this to keep only one
    /// picker visible.
    /// </summary>
    private void hideall()
    {
        ai = false;
        ar = false;
        ae = false;
        aS = false;
        Input_Picker.gameObject.SetActive(false);
        Replacement_Picker.gameObject.SetActive(false);
        Emission_Picker.gameObject.SetActive(false);
        Specular_Picker.gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggle for the input picker. If it is already open, this closes everything; otherwise it
    /// closes any other picker and opens this one. The other three openers follow the same pattern.
    /// </summary>
    public void InputPicker()
    {
        if (ai)
        {
            hideall();
            return;
        }
        hideall();
        ai = true;
        Input_Picker.gameObject.SetActive(true);
    }

    public void ReplacementPicker()
    {
        if (ar)
        {
            hideall();
            return;
        }
        hideall();
        ar = true;
        Replacement_Picker.gameObject.SetActive(true);
    }

    public void EmissionPicker()
    {
        if (ae)
        {
            hideall();
            return;
        }
        hideall();
        ae = true;
        Emission_Picker.gameObject.SetActive(true);
    }

    public void SpecularPicker()
    {
        if (aS)
        {
            hideall();
            return;
        }
        hideall();
        aS = true;
        Specular_Picker.gameObject.SetActive(true);
    }

    /// <summary>
    /// The slider handlers write the raw slider value into the named shader property, with no
    /// scaling or clamping.
    /// </summary>
    public void onrangechange(Slider slider)
    {
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_range", slider.value);
    }
    public void onsmoothnesschange(Slider slider)
    {
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_smoothness", slider.value);
    }
    public void onmetallicchange(Slider slider)
    {
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_metallic", slider.value);
    }

    public void onspecularchange(Slider slider)
    {
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_specularIntensity", slider.value);
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the open picker's color into the material and onto the button that opened it,
        // every frame. The early returns mean only the first raised flag is handled, and that is
        // the single open picker.
        if (ai)
        {
            mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_inputColor", Input_Picker.color);
            Button_InputColor.gameObject.GetComponent<Image>().color = Input_Picker.color;
            return;
        }
        if (ar)
        {
            mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_replacementColor", Replacement_Picker.color);
            Button_ReplacementColor.gameObject.GetComponent<Image>().color = Replacement_Picker.color;
            return;
        }
        if (ae)
        {
            mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_emissionColor", Emission_Picker.color);
            Button_EmissionColor.gameObject.GetComponent<Image>().color = Emission_Picker.color;
            return;
        }
        if (aS)
        {
            // The specular picker feeds _specularReflectionColor, a different property from the
            // one the specular slider sets.
            mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_specularReflectionColor", Specular_Picker.color);
            Button_SpecularColor.gameObject.GetComponent<Image>().color = Specular_Picker.color;
            return;
        }
    }
}
