/*
 * Keeps a switch-style graphic in step with the Toggle on the same object by recoloring the
 * thumb's child Images and sliding the thumb between two fixed local positions. ToggleButton
 * applies the look for the Toggle's current isOn. Awake runs it once to match the starting state,
 * and ResetButton forces the Toggle off and applies the off look directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggleGraphics : MonoBehaviour
{
    public GameObject toggleObject;
    public bool buttonIsOn;
    public Color _thumbDefaultColor = new Color (0.8f, 0.8f, 0.8f, 1.0f);
    public Color _thumbActiveColor = new Color(0.0f, 0.75f, 1f, 1f);
    /// <summary>
    /// Off and on positions mirror each other on x: the thumb sits at -75.2 when off and +75.2 when
    /// on, relative to its parent.
    /// </summary>
    Vector3 initialPosition = new Vector3(-75.2f, 0f, 0f);
    Vector3 targetPosition = new Vector3(75.2f, 0f, 0f);
    private float _startPosX;
    private float _endPosX;
    private float _startPivotX;
    private float _endPivotX;

    public void ToggleButton()
    {
        // The state is read from the Toggle each time, so buttonIsOn only caches the last value
        // applied.
        buttonIsOn = gameObject.GetComponent<Toggle>().isOn;
        int childCount = toggleObject.transform.childCount;
        int i;

        if (buttonIsOn)
        {
            for (i = 0; i < childCount; i++)
            {
                // Every direct child of toggleObject needs an Image, or GetComponent returns null
                // and this assignment throws.
                toggleObject.transform.GetChild(i).GetComponent<Image>().color = _thumbActiveColor; 
            }
            
            toggleObject.GetComponent<RectTransform>().localPosition = targetPosition;
            // Both branches set the same (1, 0.5) pivot, so only color and position differ between
            // states.
            toggleObject.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
        }

        else
        {
            for (i = 0; i < childCount; i++)
            {
                toggleObject.transform.GetChild(i).GetComponent<Image>().color = _thumbDefaultColor; 
            }
            toggleObject.GetComponent<RectTransform>().localPosition = initialPosition;
            toggleObject.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
        }
    }

    public void ResetButton()
    {
        gameObject.GetComponent<Toggle>().isOn = false;
        buttonIsOn = false;
        int childCount = toggleObject.transform.childCount;
        int i;

        // Colors the thumb
        for (i = 0; i < childCount; i++)
        {
            toggleObject.transform.GetChild(i).GetComponent<Image>().color = _thumbDefaultColor; 
        }

        toggleObject.GetComponent<RectTransform>().localPosition = initialPosition;
        toggleObject.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
    }

    void Awake()

    {
        ToggleButton();
    }

}
