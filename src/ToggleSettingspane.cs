/*
 * Shows and hides a settings pane, with trueflag holding the state that the next toggle will
 * apply. toggleImport toggles only while the Import object is inactive, and toggleoff forces the
 * pane hidden. Escape closes the pane while it is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleSettingspane : MonoBehaviour
{
    public GameObject Settingspane;
    public GameObject Import;
    private bool trueflag =true;
    public void togglesettings()
    {
        Settingspane.gameObject.SetActive(trueflag);
        trueflag = !trueflag;
    }

    public void toggleImport()
    {
        if (!Import.activeSelf)
        {
            Settingspane.gameObject.SetActive(trueflag);
            trueflag = !trueflag;
        }
        
    }

    public void toggleoff()
    {
        Settingspane.gameObject.SetActive(false);
        trueflag = true;
    }
    
    private void Update()
    {
        // A false trueflag means the pane is currently shown.
        if(!trueflag && Input.GetKeyDown(KeyCode.Escape))
        {
            togglesettings();
        }
    }
}
