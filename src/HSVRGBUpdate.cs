/*
 * Shows the picker's current color as RGB and HSV percentages every frame, and switches which of
 * the two readout groups is visible.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(FlexibleColorPicker))]
public class HSVRGBUpdate : MonoBehaviour
{
    public FlexibleColorPicker ColorPicker;
    public Text Rv;
    public Text Gv;
    public Text Bv;
    public Text Hv;
    public Text Sv;
    public Text Vv;
    public GameObject RGBOption;
    public GameObject HSVOption;

    bool HSVflag = true;

    /// <summary>
    /// HSVflag starts true, so the first call shows the RGB group and hides the HSV group.
    /// </summary>
    public void ToggleRGBHSV()
    {
        if (HSVflag)
        {
            RGBOption.SetActive(true);
            HSVOption.SetActive(false);
        }
        else
        {
            RGBOption.SetActive(false);
            HSVOption.SetActive(true);
        }
        ColorPicker.color = ColorPicker.color;
        HSVflag = !HSVflag;
    }

    // Update is called once per frame
    void Update()
    {

        // Casting to int truncates, so a channel of 0.996 reads 99%.
        Rv.text = ((int)(ColorPicker.color.r * 100f)).ToString()+"%";
        Gv.text = ((int)(ColorPicker.color.g * 100f)).ToString()+"%";
        Bv.text = ((int)(ColorPicker.color.b * 100f)).ToString()+"%";
        float h = 0;
        float s = 0;
        float v = 0;
        Color.RGBToHSV(ColorPicker.color, out h, out s, out v);
        // Hue is shown on the same 0 to 100 scale as the other values, not in degrees.
        Hv.text = ((int)(h * 100f)).ToString() + '%';
        Sv.text = ((int)(s * 100f)).ToString() + '%';
        Vv.text = ((int)(v * 100f)).ToString() + '%';
    }
}
