/*
 * Tints the Background image with selectedcolor on hover, and BackToDefault restores defaultcolor,
 * whose default alpha is 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class changeBackgroundColor : MonoBehaviour
{
    public GameObject Background;
    public Color defaultcolor = new Color(1,1,1,0);
    public Color selectedcolor = new Color(0, 0.75f, 1, 0.5f);

    public void ChangeColorOnHover()
    {
        Background.GetComponent<Image>().color = selectedcolor;
    }

    public void BackToDefault()
    {
        Background.GetComponent<Image>().color = defaultcolor;
    }
}
