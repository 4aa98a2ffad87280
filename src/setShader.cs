/*
 * Switches the shader on the 4DS mesh's shared material and updates a menu so this option appears
 * selected, with colours taken from the scene's dark or light palette.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class setShader : MonoBehaviour
{
    [SerializeField] public string Message;
    [SerializeField] public TextMeshProUGUI Mainlabel;
    [SerializeField] public TextMeshProUGUI Active;
    [SerializeField] public TextMeshProUGUI[] Disable;

    [SerializeField] public ToggleDarkLightScene Scene;
    [SerializeField] public ToggleDarkLightScene.ActiveShader shader;
    [SerializeField] public Image MainImage;

    [SerializeField] public GameObject Mesh4ds;
    [SerializeField] public Shader Activesetshader;

    [SerializeField] public ColorReplacementmanager2 CRM2;

    [SerializeField] public Shader ColorVertexLit;
    [SerializeField] public Shader ColorVertexUnlit;

    public void changeshader()
    {
        CRM2.Resetting();
        // With vertex colours, Message picks the shader, and a Message other than "LIT" or "UNLIT"
        // leaves the shader unchanged.
        if(Mesh4ds.GetComponent<unity4dv.Plugin4DS>().HasVertexColor)
        {
            if(Message == "LIT")
            {
                // Setting sharedMaterial changes the material asset itself, so every renderer
                // using that material switches too.
                Mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = ColorVertexLit;
            }
            else if(Message == "UNLIT")
            {
                Mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = ColorVertexUnlit;
            }
        }
        else
        {
            Mesh4ds.GetComponent<Renderer>().sharedMaterial.shader = Activesetshader;
        }
        
        // Colours below depend on DarkmodeFlag at call time.
        Scene.current = shader;
        if (Scene.DarkmodeFlag)
        {
            Active.color = Scene._darkactive;
        }
        else
        {
            Active.color = Scene._lightactive;
        }
        Mainlabel.text = Message;
        // Needs an Image component on this same GameObject to copy its sprite.
        MainImage.sprite = GetComponent<Image>().sprite;

        // Every label in Disable gets the ordinary text colour, marking those options as inactive.
        foreach(TextMeshProUGUI child in Disable)
        {
            if (Scene.DarkmodeFlag)
            {
                child.color = Scene._darktext;
            }
            else
            {
                child.color = Scene._lighttext;
            }
        }

    }   
}
