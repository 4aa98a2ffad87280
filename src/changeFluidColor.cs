/*
 * Switches the Left, Center and Right images between white and the scene's _darkactive color, with
 * activeflag tracking which color is shown. The first call applies the highlight, because the flag
 * starts false. The same highlight is used in both dark and light mode.
 */
using UnityEngine;
using UnityEngine.UI;
public class changeFluidColor : MonoBehaviour
{
    public GameObject Left;
    public GameObject Center;
    public GameObject Right;
    public ToggleDarkLightScene Scene;
    Color _defaultcolor = new Color(1, 1, 1, 1);
    private bool activeflag;

    public void toggleflag()
    {
        if (activeflag)
        {
            Left.GetComponent<Image>().color = _defaultcolor;
            Center.GetComponent<Image>().color = _defaultcolor;
            Right.GetComponent<Image>().color = _defaultcolor;
        }
        else
        {
            Left.GetComponent<Image>().color = Scene._darkactive;
            Center.GetComponent<Image>().color = Scene._darkactive;
            Right.GetComponent<Image>().color = Scene._darkactive;
        }

        activeflag = !activeflag;
    }
}
