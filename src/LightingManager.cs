/*
 * Drives a Unity scene's lighting and spotlight pivots from three UI sliders, with separate dark-
 * and light-mode branches chosen by Scene.DarkmodeFlag. The intensity handler scales the spotlight
 * intensities, ambient light, skybox tint and floor emission, and the two rotation handlers turn
 * pivot objects and update degree labels. A play/pause toggle sets a motion flag that Update reads
 * each frame: it spins the main pivot and writes its angles back into the sliders, then restores
 * the saved pose when motion stops. ToggleActivate caches the slider values when switching off and
 * restores them when switching on, and Resetting returns sliders and colours to their defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LightingManager : MonoBehaviour
{
    public ToggleDarkLightScene Scene;
    public GameObject PivotRelightSpotlight;
    public GameObject PivotSoutWestRelight;
    public GameObject PivotSoutEastRelight;
    public GameObject PivotNorthRelight;
    public GameObject floorObject;
    public Material skyboxLightMode;
    public Material skyboxDarkMode;
    /// <summary>
    /// Per-channel grey that the intensity value multiplies to give the light-mode sky tint.
    /// </summary>
    private float defaultSkyLightModeTintValue = 0.47f;
    /// <summary>
    /// Floor emission colour that Resetting writes back in light mode.
    /// </summary>
    private Color defaultFloorLightModeTint = new Color(0.44f, 0.44f, 0.44f, 1f);
    private float defaultFloorLightModeTintValue = 0.44f;
    public Color skyLightModeTint = new Color(0.47f, 0.47f, 0.47f, 1f);
    public Color ambientLightMode = new Color(0.95f, 0.95f, 0.95f, 1f);
    public Color ambientDarkMode = new Color(0f, 0f, 0f, 1f);
    public Color skyDarkModeTint = new Color(0.62f, 0.78f, 0.32f, 1f);
    private Color defaultFloorDarkModeTint = new Color(0.16f, 0.18f, 0.26f, 1f);
    public Light ShadowSpotlightsource;
    public RelightSpotlight[] relightSources = new RelightSpotlight[1];
    public BasicSpotlight[]  basicLightSources = new BasicSpotlight[1];

    /// <summary>
    /// Pose is a struct, so this is a snapshot of the main pivot's position and rotation, taken at
    /// Start and again each time motion begins.
    /// </summary>
    Pose _buffer;
    /// <summary>
    /// Transform is a reference type, so these hold the live pivot transforms rather than copies of
    /// their angles.
    /// </summary>
    Transform _bufferSW;
    Transform _bufferSE;
    Transform _bufferN;

    public TextMeshProUGUI Azimuth;
    public TextMeshProUGUI Elevation;
    public TextMeshProUGUI Intensity;

    public Button Motionplaypause;
    public Sprite PlaymotionDark;
    public Sprite PlaymotionLight;
    public Sprite PausemotionDark;
    public Sprite PausemotionLight;
    /// <summary>
    /// True while motion plays; only toggleplaypause flips it.
    /// </summary>
    bool _motionflag = false;
    /// <summary>
    /// Marks that the pose was saved for the current run, so Update saves it once when motion
    /// starts and restores it once when motion stops.
    /// </summary>
    bool _bufferflag = false;
    public Slider AZSlider;
    public Slider RASlider;
    public Slider ITSlider;
    /// <summary>
    /// Starts false, so the first ToggleActivate call takes the switch-on branch.
    /// </summary>
    bool toggleflag = false;

    void Start()
    {
        // Sets whichever tint property the current skybox material has, checking _Tint first, to
        // the dark-mode green.
        if(RenderSettings.skybox.HasProperty("_Tint"))
        {
            RenderSettings.skybox.SetColor("_Tint", new Color(0.62f, 0.78f, 0.32f, 1f));
        }
        else if(RenderSettings.skybox.HasProperty("_SkyTint"))
        {
            RenderSettings.skybox.SetColor("_SkyTint", new Color(0.62f, 0.78f, 0.32f, 1f));
        }  

        _buffer = new Pose(PivotRelightSpotlight.transform.position, PivotRelightSpotlight.transform.rotation);
        _bufferSW = PivotSoutWestRelight.transform;
        _bufferSE = PivotSoutEastRelight.transform;
        _bufferN = PivotNorthRelight.transform;
    }

    /// <summary>
    /// Until the first switch-on, the caches hold nothing, so that call uses the defaults 1, 0 and
    /// 0 instead.
    /// </summary>
    bool cacheInit = false;
    float ITSliderCache;
    float AZSliderCache;
    float RASliderCache;
    public void ToggleActivate(){
        Debug.Log("toggleflag start: " + toggleflag.ToString());
        if(toggleflag){
            // Saves the sliders before Resetting overwrites them, so the next switch-on can
            // restore them.
            ITSliderCache = ITSlider.value;
            AZSliderCache = AZSlider.value;
            RASliderCache = RASlider.value;

            Debug.Log("Turn off");
            Debug.Log("ITSliderCache: " + ITSliderCache.ToString());
            Resetting();
            Debug.Log("ITSliderCache2: " + ITSliderCache.ToString());
        }else{
            if(!cacheInit){
                ITSlider.value = 1f;
                AZSlider.value = 0f;
                RASlider.value = 0f;
                cacheInit = true;
            }else{
                ITSlider.value = ITSliderCache;
                AZSlider.value = AZSliderCache;
                RASlider.value = RASliderCache;
            }
            Debug.Log("Turn on");
            Debug.Log("ITSliderCache: " + ITSliderCache.ToString());
        }
        toggleflag = !toggleflag;
        Debug.Log("toggleflag end: " + toggleflag.ToString());
    }
    //Let the motion stop when returning to topmenu
    public void stopmotions()
    {
        // Toggles only while playing, so a call while stopped does not start motion.
        if(_motionflag){
        toggleplaypause();}
    }

    public void changeintensity(Slider slider){
        // The custom format drops a leading zero, so 0.5 shows as ".50".
        Intensity.text = slider.value.ToString("#.00");
        foreach (var RELIGHTSOURCE in relightSources)
        {
            // Each source gets its own multiple of the slider value: at 0.5, relight spotlights
            // get 1, basic ones 0.125 and the shadow spotlight 0.3.
            RELIGHTSOURCE.RelightSpotlightsource.intensity = slider.value * 2f;
        }
        foreach(var BASICSOURCE in basicLightSources)
        {
            BASICSOURCE.BasicSpotlightsource.intensity = slider.value * 0.25f;
        }
        ShadowSpotlightsource.intensity = slider.value * 0.6f;
        // Light-mode sky grey is 0.47 times the value per channel, so 0.5 gives about 0.235.
        Color newSkyTintColor = new Color(defaultSkyLightModeTintValue * slider.value, defaultSkyLightModeTintValue * slider.value, defaultSkyLightModeTintValue * slider.value, 1f);
        
        var h = 81f;
        var s = 59f;
        var b = 78f;
        // The out parameters overwrite the h, s and b starting values.
        Color.RGBToHSV(new Color(0.62f, 0.78f, 0.32f, 1f), out h, out s, out b);
        // Brightness grows as intensity drops: at value 1 the base green stays unchanged, and at
        // 0.5 its brightness of 0.78 becomes 1.17.
        b *= (2 - slider.value);
        Color newSkyDarkModeTint = Color.HSVToRGB(h, s, b); 
        
        Color newFloorTintColor = new Color(defaultFloorLightModeTintValue * slider.value, defaultFloorLightModeTintValue * slider.value, defaultFloorLightModeTintValue * slider.value, 1f);

        // In dark mode the floor emission stays untouched and ambient is ambientDarkMode scaled by
        // the value.
        if (Scene.DarkmodeFlag == true) 
        {
            RenderSettings.ambientLight = ambientDarkMode * slider.value;
            if(RenderSettings.skybox.HasProperty("_Tint"))
            {
                RenderSettings.skybox.SetColor("_Tint", newSkyDarkModeTint);
            }
            else if(RenderSettings.skybox.HasProperty("_SkyTint"))
            {
                RenderSettings.skybox.SetColor("_SkyTint", newSkyDarkModeTint);
            }
        } 
        else 
        {
            RenderSettings.ambientLight = ambientLightMode * slider.value;
            // Renderer.material gives this renderer its own material instance, so the shared
            // material asset is not edited.
            floorObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", newFloorTintColor);
            if(RenderSettings.skybox.HasProperty("_Tint"))
            {
                RenderSettings.skybox.SetColor("_Tint", newSkyTintColor);
            }
            else if(RenderSettings.skybox.HasProperty("_SkyTint"))
            {
                RenderSettings.skybox.SetColor("_SkyTint", newSkyTintColor);
            }
        }
    }
    
    public void changeRotationX(Slider slider)
    {
        Azimuth.text=slider.value.ToString("f0")+"°";
        // For slider value 30, south-west becomes (-15, y, -30), south-east (15, y, 30) and north
        // (-30, y, 0); each keeps its own y.
        PivotSoutWestRelight.transform.localEulerAngles = new Vector3(-slider.value/2, PivotSoutWestRelight.transform.localEulerAngles.y, -slider.value);
        PivotSoutEastRelight.transform.localEulerAngles = new Vector3(+slider.value/2, PivotSoutEastRelight.transform.localEulerAngles.y, +slider.value);
        PivotNorthRelight.transform.localEulerAngles = new Vector3(-slider.value,PivotNorthRelight.transform.localEulerAngles.y,0);
        
    }
    public void changeRotationY(Slider slider)
    {
        Elevation.text=slider.value.ToString("f0")+"°";
        // Only yaw follows the slider; the pivot keeps its pitch and its roll is set to zero.
        PivotRelightSpotlight.transform.localEulerAngles = new Vector3(PivotRelightSpotlight.transform.localEulerAngles.x,slider.value,0);
    }
    
    //Re-lightingmotion from now on
    public void toggleplaypause()
    {
        // The icon shows the next action: stopping shows play and starting shows pause, in the
        // variant for the current mode.
        if(_motionflag == true)
        {
            if(Scene.DarkmodeFlag == true)
                Motionplaypause.gameObject.GetComponent<Image>().sprite = PlaymotionDark;
            else
                Motionplaypause.gameObject.GetComponent<Image>().sprite = PlaymotionLight;
        }
        else
        {
            if(Scene.DarkmodeFlag == true)
                Motionplaypause.gameObject.GetComponent<Image>().sprite = PausemotionDark;
            else
                Motionplaypause.gameObject.GetComponent<Image>().sprite =PausemotionLight;
        }
        _motionflag = !_motionflag;
    }
    void Update()
    {
        if(_motionflag)
        {
            if(_bufferflag == false)
            {
                _buffer = new Pose(PivotRelightSpotlight.transform.position, PivotRelightSpotlight.transform.rotation);
                _bufferSW = PivotSoutWestRelight.gameObject.transform;
                _bufferSE = PivotSoutEastRelight.gameObject.transform;
                _bufferN = PivotNorthRelight.gameObject.transform;
                _bufferflag = true;
            }
            // Spins about world Y at 50 degrees per second, whatever the frame rate.
            PivotRelightSpotlight.transform.Rotate(new Vector3(0,Time.deltaTime*50,0), Space.World);
            // Unity reports Euler angles from 0 to 360, so a tilt of -30 reads as 330; subtracting
            // 360 gives -30, and its absolute value 30 goes back to the azimuth slider.
            float x = PivotNorthRelight.transform.rotation.eulerAngles.x;
            if(x == 0)
                x = 0; 
            else 
                x = x - 360;
            AZSlider.value = Mathf.Abs(x);
            // The world yaw, from 0 to 360, is written back to the elevation slider.
            RASlider.value = PivotRelightSpotlight.transform.rotation.eulerAngles.y;

        }else
        {
            if(_bufferflag == true)
            {
                // Only the main pivot's pose is restored; clearing the flag lets the next run save
                // a fresh pose.
                PivotRelightSpotlight.gameObject.transform.position = _buffer.position;
                PivotRelightSpotlight.gameObject.transform.rotation = _buffer.rotation;
                _bufferflag = false;
            }
        }
    }


    public void Resetting()
    {
        // With the intensity slider at 1, the ambient lines below get the unscaled mode colour.
        ITSlider.value = 1f;
        AZSlider.value = 0f;    
        RASlider.value = 0f;

        if(Scene.DarkmodeFlag == true)
        {
            // The dark-mode reset writes only ambient light and the skybox; the floor emission
            // stays as it was.
            RenderSettings.ambientLight = ambientDarkMode * ITSlider.value;
            if(RenderSettings.skybox.HasProperty("_Tint"))
            {
                RenderSettings.skybox.SetColor("_Tint", new Color(0.62f, 0.78f, 0.32f, 1f));
            }
            else if(RenderSettings.skybox.HasProperty("_SkyTint"))
            {
                RenderSettings.skybox.SetColor("_SkyTint", new Color(0.62f, 0.78f, 0.32f, 1f));
            }
            Debug.Log(skyDarkModeTint); 
                       
        }
        else
        {
            // The light-mode reset writes back the floor emission, full ambient light and a sky
            // grey of 0.47.
            floorObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", defaultFloorLightModeTint);
            RenderSettings.ambientLight = ambientLightMode * ITSlider.value;
            if(RenderSettings.skybox.HasProperty("_Tint"))
            {
                RenderSettings.skybox.SetColor("_Tint", new Color(0.47f, 0.47f, 0.47f, 1f));
            }
            else if(RenderSettings.skybox.HasProperty("_SkyTint"))
            {
                RenderSettings.skybox.SetColor("_SkyTint", new Color(0.47f, 0.47f, 0.47f, 1f));
            }
  
        }
    }
}
