/*
 * Drives a color-replacement material on mesh4ds from UI controls. Each frame it copies the input
 * picker's color into the material and, unless a preset is active, half the replacement picker's
 * color. The preset methods write fixed specular, smoothness, alpha and replacement values and
 * raise Presetflag, so Update stops overwriting the replacement color; setNormal clears the flag
 * to hand control back to the picker. Every write goes to the renderer's sharedMaterial, so all
 * renderers using that material see the change.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ColorReplacementmanager2 : MonoBehaviour
{
    public GameObject mesh4ds;
    public FlexibleColorPicker Input_Picker;
    public FlexibleColorPicker Replacement_Picker;
    public TextMeshProUGUI Range;

    /// <summary>
    /// When true, Update leaves _replacementColor alone so a preset's fixed color stays on the
    /// material.
    /// </summary>
    internal bool Presetflag;

    /// <summary>
    /// Range saved while ToggleActivate has the effect switched off, and written back on the next
    /// call.
    /// </summary>
    float bufferrange = 0.4f;

    internal enum ColorReplaceshaders{Unlit,Lit,Transparent};
    internal ColorReplaceshaders Colorreplacersetup = ColorReplaceshaders.Unlit;

    bool toggleflag;

    public Slider RangeSlider;

    /// <summary>
    /// Alternates between zeroing _range and restoring the saved value. toggleflag starts false, so
    /// the first call writes 0.4 back and the second stores the slider's value and writes 0.
    /// Emission is set to black on every call.
    /// </summary>
    public void ToggleActivate(Slider range)
    {
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_emissionColor", new Color(0,0,0));
        if (toggleflag)
        {
            bufferrange = range.value;
            mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_range", 0);
        }
        else
        {
            mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_range", bufferrange);
        }
        toggleflag = !toggleflag;
        
    }

    public void onrangechange(Slider slider)
    {
        // The label shows the value times 50, truncated, so 0.4 reads 20%.
        Range.text = ((int)(slider.value*50f)).ToString() + "%";
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_range", slider.value);
    }

    public void setMirror()
    {
        Presetflag = true;
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_specularIntensity", 0.96f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_smoothness", 0.86f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_replacementColor", new Vector4(1, 1, 1, 1));
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_alpha", 1);
    }
    public void setSilver()
    {
        Presetflag = true;
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_specularIntensity", 0.96f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_smoothness", 0.86f);

        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_replacementColor", new Vector4(1, 1, 1, 1));
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_alpha", 1);
    }
    public void setGlass()
    {
        Presetflag = true;
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_specularIntensity", 0.96f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_smoothness", 0.86f);

        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_alpha", 0.125f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_replacementColor", new Vector4(0.65f, 0.65f, 0.79f, 0.07f));
    }

    public void setNormal()
    {
        Presetflag = false;
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_metallic", 0f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_smoothness", 0f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_alpha", 1);
    }

    public void Resetting()
    {
        Presetflag = true;
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_metallic", 0f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_smoothness", 0f);
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetFloat("_alpha", 1);
        Input_Picker.color = Color.white;
        Replacement_Picker.color = Color.white;
        RangeSlider.value = 0.4f;
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_inputColor", Input_Picker.color);
        // Written once here, halved as in Update, because the raised Presetflag stops Update from
        // copying it.
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_replacementColor", Replacement_Picker.color / 2f);
    }

    // Update is called once per frame
    void Update()
    {
        mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_inputColor", Input_Picker.color);
        if (!Presetflag)
        {
            // Dividing a Color scales alpha too, so white becomes (0.5, 0.5, 0.5, 0.5).
            mesh4ds.GetComponent<Renderer>().sharedMaterial.SetColor("_replacementColor", Replacement_Picker.color / 2f);
        }
        
    }
}
