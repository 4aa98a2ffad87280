/*
 * Switches the UI and the scene between a dark look and a light look. DarkmodeFlag holds the
 * current mode (dark at start) and is also read by TimelineManager. onScenechange swaps each UI
 * image sprite by finding it in one sprite array and taking the entry at the same index in the
 * other array. It also recolors labels, shows the matching mode label, highlights the current
 * shader's label, and sets the floor, skybox and ambient light. In light mode it turns the
 * lighting manager's spotlights off, and in dark mode it turns them on. The flag flips only at the
 * end.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ToggleDarkLightScene : MonoBehaviour
{
    public void onScenechange()
    {  // Toggle state tracking
        // A true flag means the scene is currently dark, so this branch switches it to light.
        if (DarkmodeFlag)
        {
            // Light mode (toggle on): change to light mode sprites
            foreach (GameObject obj in UIobjects)
            {
                // Darkmode and Lightmode are parallel arrays: entry i of one pairs with entry i of
                // the other. The first match wins, and a sprite found in neither array stays
                // unchanged.
                for (int i = 0; i < Darkmode.Length; i++)
                {
                    if (obj.GetComponent<Image>().sprite == Darkmode[i])
                    {
                        obj.GetComponent<Image>().sprite = Lightmode[i];
                        break;
                    }
                }

            }
            foreach (GameObject obj in Labels)
            {
                // A label may use a TextMeshPro or a legacy Text component, and TextMeshPro is
                // checked first. A label with neither is skipped.
                if(obj.GetComponent<TextMeshProUGUI>())
                {
                    obj.GetComponent<TextMeshProUGUI>().color = _lighttext;
                } else if(obj.GetComponent<Text>())
                {
                    obj.GetComponent<Text>().color = _lighttext;
                }
            }
            LabelDark.gameObject.SetActive(false);
            LabelLight.gameObject.SetActive(true);
            
            // The label is chosen by the enum value of current, for example Lit gives index 1.
            ShaderLabels[(int)current].GetComponent<TextMeshProUGUI>().color = _lightactive;
            setBrightsky(); // Set floor to light mode
            // Disable lights
            foreach (var source in _lightingManager.basicLightSources)
            {
                source.BasicSpotlightsource.enabled = false;
            }
        }
        else
        {
            // Dark mode (toggle off): change to dark mode sprites
            foreach (GameObject obj in UIobjects)
            {
                for (int i = 0; i < Lightmode.Length; i++)
                {
                    if (obj.GetComponent<Image>().sprite == Lightmode[i])
                    {
                        obj.GetComponent<Image>().sprite = Darkmode[i];
                        break;
                    }
                }
                
            }
            foreach (GameObject obj in Labels)
            {
                if (obj.GetComponent<TextMeshProUGUI>())
                {
                    obj.GetComponent<TextMeshProUGUI>().color = _darktext;
                }
                else if (obj.GetComponent<Text>())
                {
                    obj.GetComponent<Text>().color = _darktext;
                }
            }
            LabelDark.gameObject.SetActive(true);
            LabelLight.gameObject.SetActive(false);
            
            ShaderLabels[(int)current].GetComponent<TextMeshProUGUI>().color = _darkactive;
            setDarksky(); // Set floor to dark mode
            // Enable lights
            foreach (var source in _lightingManager.basicLightSources)
            {
                source.BasicSpotlightsource.enabled = true;
            }
        }
        DarkmodeFlag = !DarkmodeFlag; // Toggle the state
        
        // Refreshes the environment lighting after the skybox and ambient color have changed.
        DynamicGI.UpdateEnvironment();
    }

    public void setDarksky()
    {
        _floor.GetComponent<Renderer>().material = _floorDarkMode;
        RenderSettings.skybox = _skyboxDarkMode;
        RenderSettings.ambientLight = _ambientDarkMode;
    }

    public void setBrightsky()
    {
        _floor.GetComponent<Renderer>().material = _floorLightMode;
        RenderSettings.skybox = _skyboxLightMode;
        RenderSettings.ambientLight = _ambientLightMode;
    }
    public Color _ambientLightMode = new Color(0.95f,0.95f,0.95f,1), _ambientDarkMode = new Color(0,0,0,1);
    /// <summary>
    /// _lightactive and _darkactive hold the same value. changeFluidColor also reads _darkactive.
    /// </summary>
    internal Color _lighttext = new Color(0,0,0,1), _darktext = new Color(1, 1, 1, 1),_lightactive = new Color(0,0.75f,1,1), _darkactive = new Color(0, 0.75f, 1, 1);
    //General-----------
    internal bool DarkmodeFlag = true;
    public LightingManager _lightingManager;
    public Sprite[] Darkmode;
    public Sprite[] Lightmode;
    public GameObject[] UIobjects;
    public GameObject[] Labels;
    public GameObject[] ShaderLabels;
    public ActiveShader current;
    public GameObject LabelLight;
    public GameObject LabelDark;
    //Scene-----
    public Material _skyboxLightMode, _skyboxDarkMode;
    public GameObject _floor;
    public Material _floorLightMode, _floorDarkMode;
    //------
    public enum ActiveShader
    {
        /// <summary>
        /// The order gives the values 0 to 4, which index ShaderLabels.
        /// </summary>
        Unlit,
        Lit,
        NoTexture,
        Normals,
        Wireframe,
    };
}
