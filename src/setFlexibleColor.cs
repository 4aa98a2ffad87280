using UnityEngine;
using UnityEngine.UI;
public class setFlexibleColor : MonoBehaviour
{
    public FlexibleColorPicker FlexibleColor;
    // Update is called once per frame
    void Update()
    {
        // Copies the picker color every frame so the image follows live edits.
        GetComponent<Image>().color = FlexibleColor.color;
    }
}
