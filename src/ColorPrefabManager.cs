/*
 * Sets a FlexibleColorPicker on the same object to one of six preset colors, one public method per
 * color, so a UI button callback can pick one.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(FlexibleColorPicker))]
[ExecuteInEditMode]
public class ColorPrefabManager : MonoBehaviour
{
    [SerializeField]
    private FlexibleColorPicker _flexibleColorPicker;
    private void Start()
    {
        // RequireComponent ensures the picker exists, so this only fills a field left unassigned
        // in the Inspector, and with ExecuteInEditMode it also runs in the editor.
        if (_flexibleColorPicker == null)
        {
            _flexibleColorPicker = gameObject.GetComponent<FlexibleColorPicker>();
        }
    }

    //Set Color
    public void setwhite()
    { 
        _flexibleColorPicker.color = Color.white;
    }

        public void setblack()
    { 
        _flexibleColorPicker.color = Color.black;
    }

    public void setpink()
    { 
        // Channels are written as 0–255 values divided by 255f to reach Unity's 0–1 range.
        _flexibleColorPicker.color = new Color(148/255f, 14/255f, 63/255f);
    }

  public void setblue()
    { 
        _flexibleColorPicker.color = new Color(21/255f, 47/255f, 103/255f);
    }
    
    public void setsilver()
    { 
        _flexibleColorPicker.color = Color.gray;
    }

    public void setgold()
    { 
        _flexibleColorPicker.color = new Color(0.853f, 0.5506039f ,0.133f);
    }


}
