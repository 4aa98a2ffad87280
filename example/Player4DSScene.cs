/*
 * Creates every object and component that the player scripts' fields point at in a single Build
 * call, sets those fields, and wires UI events to the scripts' handlers. Small factory helpers
 * make named objects, most of them with a RectTransform. Build then goes through the managers in
 * turn, handing objects made for one manager to others, so the sequence, the theme component, the
 * timeline and the input colour picker are each one shared instance. The static profile is the
 * single post-processing profile given to both PlayerManager and PostProcessManager. Order matters
 * where a step reads what an earlier step made: the theme's arrays are filled only after the
 * sprites, buttons and labels exist, and the shader buttons index the labels built for the theme.
 */
using System;
using System.Linq;
using ProgressBar;
using TMPro;
using unity4dv;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Builds the Player4DS scene in code, as the scene file would: the objects and components that
/// the scripts' fields refer to, the fields set, and the sliders, toggles and fields wired to
/// their handlers. Objects are named after the field that holds them.
/// </summary>
public static class Player4DSScene
{
    /// <summary>
    /// Makes a UI object. It is parented before SetActive, so passing active false leaves it
    /// inactive under its parent, and a null parent keeps it at the root. Inactive objects can
    /// still be found by name, since Program.Find falls back to them when no active object has that
    /// name.
    /// </summary>
    static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        // Creating it with a RectTransform is what lets later code cast the transform to
        // RectTransform, as the TimelineManager and colour replacement fields need.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the object; callers reach the object through
    /// gameObject or transform.
    /// </summary>
    static T Ui<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Ui(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The sprite given here is the starting one, which Show reports until a script swaps it.
    /// </summary>
    static Image Icon(string name, Sprite sprite, Transform parent = null)
    {
        var image = Ui<Image>(name, parent);
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// A sprite carrying only a name, which is what Show prints for an Image.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };
    /// <summary>
    /// The shader is given the material's name and the listed property names, such as _Tint for the
    /// skyboxes; Program.Values prints a material's values.
    /// </summary>
    static Material Material(string name, params string[] properties) => new Material(new Shader(name, properties));
    /// <summary>
    /// A light sits on a plain GameObject with no RectTransform and follows the transform it is
    /// parented to; a null parent leaves it at the root, and the intensity is only its starting
    /// value.
    /// </summary>
    static Light Light(string name, Transform parent, float intensity) { var l = new GameObject(name).AddComponent<Light>(); l.transform.SetParent(parent); l.intensity = intensity; return l; }

    /// <summary>
    /// The value is set before the listener is added, so building the slider does not call its
    /// handler with the starting value.
    /// </summary>
    static Slider Slider(string name, float value, Action<Slider> handler, Transform parent = null)
    {
        var slider = Ui<Slider>(name, parent);
        slider.value = value;
        // The float from the event is dropped and the slider itself is passed, because the
        // handlers take a Slider; for example, moving ITSlider calls
        // lighting.changeintensity(ITSlider).
        slider.onValueChanged.AddListener(_ => handler(slider));
        return slider;
    }

    /// <summary>An asset, as in Unity: one for the whole run, kept across scene loads.</summary>
    static readonly PostProcessProfile profile = new PostProcessProfile { settings = { new ColorGrading() } };

    /// <summary>
    /// Each call makes a new set of objects and removes none; only profile is reused from one call
    /// to the next.
    /// </summary>
    public static void Build()
    {
        new GameObject("GameManager").AddComponent<GameManager>();

        // The sequences and the camera.
        var sequence = new GameObject("fdvsequence4DS", typeof(Plugin4DS), typeof(Sync4DS), typeof(MeshRenderer));
        // This one object, with Plugin4DS, Sync4DS and a MeshRenderer, is handed to PlayerManager,
        // TimelineManager, InformationManager, both colour replacement managers and every shader
        // button, so they all act on the same renderer and its material.
        sequence.GetComponent<MeshRenderer>().sharedMaterial = Material("Sequence/Texture");
        // The second sequence object goes only to TimelineManager, as _sequence4DR.
        var sequence4DR = new GameObject("_sequence4DR", typeof(FDVUnityPlugin), typeof(MeshRenderer));
        sequence4DR.GetComponent<MeshRenderer>().sharedMaterial = Material("Sequence4DR/Texture");
        var rig = new GameObject("_cameraParent");
        var target = new GameObject("_target");
        target.transform.localPosition = new Vector3(0, 1, 0);
        // The rig sits at the origin, so the camera starts at world (0, 1, -3): three units back
        // along z from the target at (0, 1, 0), at the same height. TrackballPhysic is given that
        // target.
        var camera = new GameObject("_mainCamera", typeof(Animator));
        camera.transform.SetParent(rig.transform);
        camera.transform.localPosition = new Vector3(0, 1, -3);
        camera.AddComponent<TrackballPhysic>()._target = target.transform;

        // Sprites that the theme swaps, in parallel arrays.
        Sprite playDay = Sprite("playDay"), playNight = Sprite("playNight"), pauseDay = Sprite("pauseDay"), pauseNight = Sprite("pauseNight");
        // Each dark sprite has a light partner, and the two theme arrays below hold the partners
        // at the same index; for example, index 2 is motionPlayDark in Darkmode and
        // motionPlayLight in Lightmode.
        Sprite motionPlayDark = Sprite("PlaymotionDark"), motionPlayLight = Sprite("PlaymotionLight");
        Sprite motionPauseDark = Sprite("PausemotionDark"), motionPauseLight = Sprite("PausemotionLight");
        Sprite settingsDark = Sprite("settingsDark"), settingsLight = Sprite("settingsLight");

        var player = new GameObject("PlayerManager").AddComponent<PlayerManager>();
        player.fdvsequence4DS = sequence.transform;
        // The load menu gets an Animator and two children: an image, and a text holding the
        // prompt.
        player.menuFileLoad = Ui("menuFileLoad").transform;
        player.menuFileLoad.gameObject.AddComponent<Animator>();
        Ui<Image>("Image", player.menuFileLoad);
        Ui<Text>("Text", player.menuFileLoad).text = "Open a 4D sequence";
        player.panelObstructFileLoad = Ui("panelObstructFileLoad").transform;
        player.buttonFileLoad = Ui<Image>("buttonFileLoad").transform;
        player.buttonSettings = Icon("buttonSettings", settingsDark).transform;
        player.sequenceLabel = Ui<Text>("sequenceLabel").transform;
        player.logoPlayerActive = Ui("logoPlayerActive").transform;
        player.logoFirstMenu = Ui("logoFirstMenu").transform;
        player.timeline = Ui("timeline").transform;
        player.blank = Ui<Image>("blank");
        // The blank image starts plain black.
        player.blank.color = Color.black;
        player.sourceAudio = new GameObject("sourceAudio").AddComponent<AudioSource>();
        player.SoundButton = Ui<Button>("SoundButton").transform;
        // The sound button starts disabled.
        player.SoundButton.GetComponent<Button>().interactable = false;
        player.openImportPaneBig = Ui("openImportPaneBig").transform;
        player.URLInput = Ui<InputField>("URLInput");
        // Like the Slider helper, the listener drops the new text and passes the field itself to
        // the handler.
        player.URLInput.onValueChanged.AddListener(_ => player.onURLvaluechange(player.URLInput));
        // The proceed button and both error objects start inactive.
        player.ProcedURL = Ui<Button>("ProcedURL", null, false);
        // This is the same profile instance that PostProcessManager gets, so both scripts read and
        // write one set of grading values.
        player.Postprocessprofile = profile;
        player.ErrorURL = Ui("ErrorURL", null, false);
        player.ErrorFile = Ui("ErrorFile", null, false);

        // The theme component is created here so that TimelineManager, LightingManager and others
        // can hold it. Its own fields are filled only further down, once the lighting manager,
        // sprites and labels they refer to exist.
        var scene = new GameObject("ToggleDarkLightScene").AddComponent<ToggleDarkLightScene>();

        var time = new GameObject("TimelineManager").AddComponent<TimelineManager>();
        // The progress bar is a child of the timeline object; the cast holds because Ui gives
        // every UI object a RectTransform.
        time._timelineUI = (RectTransform)Ui<ProgressBarBehaviour>("_timelineUI", player.timeline).transform;
        time._timelineUI.position = new Vector3(640, 60, 0);
        time._timelineUI.rect = new Rect(0, 0, 800, 20);
        time._progressBarUI = (RectTransform)Ui("_progressBarUI").transform;
        time._sequence4DR = sequence4DR.transform;
        time._sequence4DS = sequence.transform;
        time._mainCamera = camera.transform;
        // CSI is the same theme component that LightingManager, changeFluidColor and every shader
        // button hold.
        time.CSI = scene;
        // The button starts on pauseNight, the sprite at index 1 of Darkmode, matching the dark
        // theme the scene begins in.
        time._playPauseButton = (RectTransform)Icon("_playPauseButton", pauseNight, player.timeline).transform;
        (time._playDaySprite, time._playNightSprite, time._pauseDaySprite, time._pauseNightSprite) = (playDay, playNight, pauseDay, pauseNight);
        time._timeTextUI = (RectTransform)Ui<Text>("_timeTextUI", player.timeline).transform;
        time._fullScreenSprite = Sprite("fullScreen");
        time._winScreenSprite = Sprite("winScreen");
        // The full-screen button starts on the fullScreen sprite; winScreen is only stored.
        time._fullScreenButton = (RectTransform)Icon("_fullScreenButton", time._fullScreenSprite).transform;
        // The settings panel starts inactive, so both toggles under it are inactive in the
        // hierarchy, but Find still reaches them by name.
        time._settingsPanel = (RectTransform)Ui("_settingsPanel", null, false).transform;
        var textured = Ui<Toggle>("_texturedToggle", time._settingsPanel);
        var shaded = Ui<Toggle>("_shadedToggled", time._settingsPanel);
        (time._texturedToggle, time._shadedToggled) = ((RectTransform)textured.transform, (RectTransform)shaded.transform);
        // This is set before any listener is added, so textured starts on without calling
        // OnToggleTexturedClicked.
        textured.isOn = true;
        // One group of radio toggles: turning one on turns the other off and calls its own handler.
        textured.onValueChanged.AddListener(on => { if (on) { shaded.isOn = false; time.OnToggleTexturedClicked(); } });
        // Worked case: setting _shadedToggled on runs this listener, which turns textured off.
        // Textured's listener sees false and does nothing, and then OnToggleShadedClicked runs.
        // Turning a toggle off directly calls no handler, so both toggles can end up off.
        shaded.onValueChanged.AddListener(on => { if (on) { textured.isOn = false; time.OnToggleShadedClicked(); } });
        time._materialSequenceShaded = Material("Sequence/Shaded");
        time._volumePanel = (RectTransform)Ui("_volumePanel", null, false).transform;
        // The volume slider lives under the hidden volume panel and is kept in no field, so only
        // its name reaches it; its handler is not told which slider fired.
        Slider("volumeSlider", 1, _ => time.OnSliderVolumeChanged(), time._volumePanel);
        time._volumeOnSprite = Sprite("volumeOn");
        time._volumeOffSprite = Sprite("volumeOff");
        // The volume button starts on the volumeOn sprite.
        time._volumeButton = (RectTransform)Icon("_volumeButton", time._volumeOnSprite).transform;
        // The fake button and the time cursor start inactive; the cursor's text is its child.
        time._fakeButton = (RectTransform)Ui("_fakeButton", null, false).transform;
        time._timeCursor = (RectTransform)Ui("_timeCursor", null, false).transform;
        Ui<Text>("timeCursorText", time._timeCursor);

        var lighting = new GameObject("LightingManager").AddComponent<LightingManager>();
        lighting.Scene = scene;
        lighting.PivotRelightSpotlight = new GameObject("PivotRelightSpotlight");
        lighting.PivotSoutWestRelight = new GameObject("PivotSoutWestRelight");
        lighting.PivotSoutEastRelight = new GameObject("PivotSoutEastRelight");
        lighting.PivotNorthRelight = new GameObject("PivotNorthRelight");
        // The three relight pivots become children of PivotRelightSpotlight, so moving or rotating
        // that one pivot carries all three and the lights under them.
        foreach (var pivot in new[] { lighting.PivotSoutWestRelight, lighting.PivotSoutEastRelight, lighting.PivotNorthRelight })
            pivot.transform.SetParent(lighting.PivotRelightSpotlight.transform);
        lighting.floorObject = new GameObject("floorObject", typeof(MeshRenderer));
        // The shadow light hangs directly from the main pivot, at intensity 0.6.
        lighting.ShadowSpotlightsource = Light("ShadowSpotlightsource", lighting.PivotRelightSpotlight.transform, 0.6f);
        // One RelightSpotlight is made per pivot, in array order, each light at intensity 2. All
        // three share the name RelightSpotlightsource, so a lookup by name reaches only one of
        // them.
        lighting.relightSources = new[] { lighting.PivotSoutWestRelight, lighting.PivotSoutEastRelight, lighting.PivotNorthRelight }
            .Select(p => new RelightSpotlight { RelightSpotlightsource = Light("RelightSpotlightsource", p.transform, 2f) }).ToArray();
        // Two basic lights at intensity 0.25 are left unparented and named
        // BasicSpotlightsourceLeft and BasicSpotlightsourceRight.
        lighting.basicLightSources = new[] { "Left", "Right" }
            .Select(n => new BasicSpotlight { BasicSpotlightsource = Light("BasicSpotlightsource" + n, null, 0.25f) }).ToArray();
        lighting.Azimuth = Ui<TextMeshProUGUI>("Azimuth");
        lighting.Elevation = Ui<TextMeshProUGUI>("Elevation");
        lighting.Intensity = Ui<TextMeshProUGUI>("Intensity");
        // The motion play/pause control is an image with a Button added, starting on
        // motionPlayDark for the dark theme.
        lighting.Motionplaypause = Icon("Motionplaypause", motionPlayDark).gameObject.AddComponent<Button>();
        (lighting.PlaymotionDark, lighting.PlaymotionLight, lighting.PausemotionDark, lighting.PausemotionLight) = (motionPlayDark, motionPlayLight, motionPauseDark, motionPauseLight);
        // The sliders start at intensity 1 and both rotations 0; each handler receives its own
        // slider.
        lighting.ITSlider = Slider("ITSlider", 1, lighting.changeintensity);
        lighting.AZSlider = Slider("AZSlider", 0, lighting.changeRotationX);
        lighting.RASlider = Slider("RASlider", 0, lighting.changeRotationY);

        // The theme starts dark, as ToggleDarkLightScene.DarkmodeFlag does.
        scene._lightingManager = lighting;
        // The five entries pair by index with Lightmode: play, pause, motion play, motion pause,
        // settings.
        scene.Darkmode = new[] { playNight, pauseNight, motionPlayDark, motionPauseDark, settingsDark };
        scene.Lightmode = new[] { playDay, pauseDay, motionPlayLight, motionPauseLight, settingsLight };
        scene.UIobjects = new[] { time._playPauseButton.gameObject, lighting.Motionplaypause.gameObject, player.buttonSettings.gameObject };
        scene.Labels = new[] { player.sequenceLabel.gameObject, lighting.Intensity.gameObject, lighting.Azimuth.gameObject, lighting.Elevation.gameObject };
        // One label is made per ActiveShader name. Enum.GetNames here and Enum.GetValues in the
        // shader loop below both list members in ascending value order, so when the values run 0,
        // 1, 2 and on, ShaderLabels[(int)value] is the label for that value.
        scene.ShaderLabels = Enum.GetNames(typeof(ToggleDarkLightScene.ActiveShader)).Select(n => Ui<TextMeshProUGUI>("ShaderLabel" + n).gameObject).ToArray();
        // LabelLight starts hidden and LabelDark shown, to suit the dark start.
        scene.LabelLight = Ui("LabelLight", null, false);
        scene.LabelDark = Ui("LabelDark");
        scene._skyboxLightMode = Material("Skybox/Light", "_Tint");
        scene._skyboxDarkMode = Material("Skybox/Dark", "_Tint");
        scene._floor = lighting.floorObject;
        scene._floorLightMode = Material("Floor/Light", "_EmissionColor");
        scene._floorDarkMode = Material("Floor/Dark", "_EmissionColor");
        // The floor, skybox and ambient light are put into their dark states here. The ambient
        // colour comes from scene._ambientDarkMode, which Build never sets, so it is whatever the
        // component itself holds.
        scene._floor.GetComponent<MeshRenderer>().sharedMaterial = scene._floorDarkMode;
        RenderSettings.skybox = scene._skyboxDarkMode;
        RenderSettings.ambientLight = scene._ambientDarkMode;

        var info = new GameObject("InformationManager").AddComponent<InformationManager>();
        // The information pane starts inactive; each text below is its child.
        info.pane = Ui("pane", null, false);
        // InformationManager is given the shared sequence's Plugin4DS component, not the
        // GameObject.
        info.Plugin = sequence.GetComponent<Plugin4DS>();
        info.Texturesize = Ui<Text>("Texturesize", info.pane.transform);
        info.Textureencoding = Ui<Text>("Textureencoding", info.pane.transform);
        info.Vertexcount = Ui<Text>("Vertexcount", info.pane.transform);
        info.Trianglecount = Ui<Text>("Trianglecount", info.pane.transform);
        info.Filesize = Ui<Text>("Filesize", info.pane.transform);
        info.Framerate = Ui<Text>("Framerate", info.pane.transform);
        info.Framecount = Ui<Text>("Framecount", info.pane.transform);
        info.SequenceLength = Ui<Text>("SequenceLength", info.pane.transform);
        info.Bitrate_F = Ui<Text>("Bitrate_F", info.pane.transform);
        info.Bitrate_S = Ui<Text>("Bitrate_S", info.pane.transform);
        info.L_HTTPdownload = Ui<Text>("L_HTTPdownload", info.pane.transform);
        info.HTTPdownload = Ui<Text>("HTTPdownload", info.pane.transform);
        info.Version = Ui<Text>("Version", info.pane.transform);

        var grading = new GameObject("PostProcessManager").AddComponent<PostProcessManager>();
        // This is the same profile as PlayerManager's; Show reads it as a ColorGrading at
        // settings[0].
        grading.Postprocessprofile = profile;
        grading.T_Intensity = Ui<Text>("T_Intensity");
        grading.T_Temperature = Ui<Text>("T_Temperature");
        grading.T_Hueshift = Ui<Text>("T_Hueshift");
        grading.T_Saturation = Ui<Text>("T_Saturation");
        grading.T_Contrast = Ui<Text>("T_Contrast");
        grading.T_Red = Ui<Text>("T_Red");
        grading.T_Green = Ui<Text>("T_Green");
        grading.T_Blue = Ui<Text>("T_Blue");
        // The starting values line up with ColorGrading's neutral state: 0 for temperature, hue
        // shift, saturation and contrast, and 100 for each mixer channel. These sliders are kept
        // in no field, so only their names reach them.
        Slider("Slider_Intensity", 1, grading.onIntensitychange);
        Slider("Slider_Temperature", 0, grading.onTemperaturechange);
        Slider("Slider_Hueshift", 0, grading.onHuechange);
        Slider("Slider_Saturation", 0, grading.onSaturationchange);
        Slider("Slider_Contrast", 0, grading.onContrastchange);
        Slider("Slider_Red", 100, grading.onRedchange);
        Slider("Slider_Green", 100, grading.onGreenchange);
        Slider("Slider_Blue", 100, grading.onBluechange);

        var replacement = new GameObject("ColorReplacmentManager").AddComponent<ColorReplacmentManager>();
        // Controlpane starts hidden and Colorpane shown; the colour buttons, sliders and texts
        // below are split between the two.
        replacement.Controlpane = (RectTransform)Ui("Controlpane", null, false).transform;
        replacement.Colorpane = (RectTransform)Ui("Colorpane").transform;
        // This is the whole sequence GameObject, the same one that replacement2 and the shader
        // buttons get.
        replacement.mesh4ds = sequence;
        replacement.Sprite_Setupmetallic = Sprite("Setupmetallic");
        replacement.Sprite_Setupspecular = Sprite("Setupspecular");
        replacement.Sprite_NoReplace = Sprite("NoReplace");
        replacement.Sprite_SetupUnlit = Sprite("SetupUnlit");
        // The setup button starts on the NoReplace sprite.
        replacement.Button_ToggleSetup = Icon("Button_ToggleSetup", replacement.Sprite_NoReplace).gameObject.AddComponent<Button>();
        replacement.S_ColorReplace_Metallic = new Shader("ColorReplace/Metallic");
        replacement.S_ColorReplace_Specular = new Shader("ColorReplace/Specular");
        replacement.S_NoColorReplacer_Lit = new Shader("ColorReplace/Lit");
        replacement.S_UnlitColorReplace = new Shader("ColorReplace/Unlit");
        replacement.S_Unlit = new Shader("Unlit/Texture");
        replacement.Button_InputColor = Ui<Image>("Button_InputColor", replacement.Colorpane).gameObject.AddComponent<Button>();
        replacement.Button_ReplacementColor = Ui<Image>("Button_ReplacementColor", replacement.Colorpane).gameObject.AddComponent<Button>();
        replacement.Button_EmissionColor = Ui<Image>("Button_EmissionColor", replacement.Controlpane).gameObject.AddComponent<Button>();
        replacement.Button_SpecularColor = Ui<Image>("Button_SpecularColor", replacement.Controlpane).gameObject.AddComponent<Button>();
        replacement.Slider_Metallic = Slider("Slider_Metallic", 0, replacement.onmetallicchange, replacement.Controlpane);
        replacement.Slider_Specular = Slider("Slider_Specular", 0, replacement.onspecularchange, replacement.Controlpane);
        replacement.Slider_Smoothness = Slider("Slider_Smoothness", 0, replacement.onsmoothnesschange, replacement.Controlpane);
        replacement.Text_Metallic = Ui<Text>("Text_Metallic", replacement.Controlpane);
        replacement.Text_Specular = Ui<Text>("Text_Specular", replacement.Controlpane);
        replacement.Text_Smoothness = Ui<Text>("Text_Smoothness", replacement.Controlpane);
        // All four pickers start inactive at the root.
        replacement.Input_Picker = Ui<FlexibleColorPicker>("Input_Picker", null, false);
        replacement.Replacement_Picker = Ui<FlexibleColorPicker>("Replacement_Picker", null, false);
        replacement.Emission_Picker = Ui<FlexibleColorPicker>("Emission_Picker", null, false);
        replacement.Specular_Picker = Ui<FlexibleColorPicker>("Specular_Picker", null, false);

        var replacement2 = new GameObject("ColorReplacementmanager2").AddComponent<ColorReplacementmanager2>();
        replacement2.mesh4ds = sequence;
        // replacement2 gets the very same input and replacement pickers, so a colour set on either
        // picker is seen by both managers.
        replacement2.Input_Picker = replacement.Input_Picker;
        replacement2.Replacement_Picker = replacement.Replacement_Picker;
        replacement2.Range = Ui<TextMeshProUGUI>("Range");
        // The range slider starts at 0.4 and carries two listeners, run in the order added:
        // replacement2.onrangechange from the helper, then replacement.onrangechange. Each
        // receives the slider.
        replacement2.RangeSlider = Slider("RangeSlider", 0.4f, replacement2.onrangechange);
        replacement2.RangeSlider.onValueChanged.AddListener(_ => replacement.onrangechange(replacement2.RangeSlider));

        // The presets and the RGB/HSV readout sit on the input colour's picker.
        var picker = replacement.Input_Picker;
        picker.gameObject.AddComponent<ColorPrefabManager>();
        var readout = picker.gameObject.AddComponent<HSVRGBUpdate>();
        // The readout holds the picker it sits on; its RGB and HSV texts are the picker's
        // children.
        readout.ColorPicker = picker;
        (readout.Rv, readout.Gv, readout.Bv) = (Ui<Text>("Rv", picker.transform), Ui<Text>("Gv", picker.transform), Ui<Text>("Bv", picker.transform));
        (readout.Hv, readout.Sv, readout.Vv) = (Ui<Text>("Hv", picker.transform), Ui<Text>("Sv", picker.transform), Ui<Text>("Vv", picker.transform));
        // RGBOption starts hidden and HSVOption shown.
        readout.RGBOption = Ui("RGBOption", picker.transform, false);
        readout.HSVOption = Ui("HSVOption", picker.transform);
        // setFlexibleColor sits on an image under the picker and holds that picker.
        Ui<Image>("setFlexibleColor", picker.transform).gameObject.AddComponent<setFlexibleColor>().FlexibleColor = picker;

        var shaderMainLabel = Ui<TextMeshProUGUI>("Mainlabel");
        var shaderMainImage = Ui<Image>("MainImage");
        // One main label, one main image and one pair of vertex-colour shaders are shared by every
        // shader button.
        Shader vertexLit = new Shader("Sequence/ColorVertexLit"), vertexUnlit = new Shader("Sequence/ColorVertexUnlit");
        foreach (ToggleDarkLightScene.ActiveShader value in Enum.GetValues(typeof(ToggleDarkLightScene.ActiveShader)))
        {
            // The upper-case name serves both as the object's name, which the call command uses,
            // and as the button's Message. A member named Abc would give an object ABC, a sprite
            // shaderAbc and a shader Sequence/Abc.
            var message = value.ToString().ToUpperInvariant();
            var button = Icon(message, Sprite("shader" + value)).gameObject.AddComponent<setShader>();
            button.Message = message;
            button.Mainlabel = shaderMainLabel;
            // Active is this member's label and Disable holds every other label, so with three
            // members the button for value 1 gets label 1 as Active and labels 0 and 2 as Disable.
            button.Active = scene.ShaderLabels[(int)value].GetComponent<TextMeshProUGUI>();
            button.Disable = scene.ShaderLabels.Where((_, i) => i != (int)value).Select(l => l.GetComponent<TextMeshProUGUI>()).ToArray();
            button.Scene = scene;
            button.shader = value;
            button.MainImage = shaderMainImage;
            button.Mesh4ds = sequence;
            // Each button builds its own shader, named after its member.
            button.Activesetshader = new Shader("Sequence/" + value);
            button.CRM2 = replacement2;
            button.ColorVertexLit = vertexLit;
            button.ColorVertexUnlit = vertexUnlit;
        }

        // Small controls.
        var switchToggle = Ui<Toggle>("ButtonToggleGraphics");
        // ButtonToggleGraphics sits on the Toggle's own object; toggleObject and its Thumb image
        // are children of it.
        var switchGraphics = switchToggle.gameObject.AddComponent<ButtonToggleGraphics>();
        switchGraphics.toggleObject = Ui("toggleObject", switchToggle.transform);
        Ui<Image>("Thumb", switchGraphics.toggleObject.transform);
        // Every change calls ToggleButton, whether the toggle turned on or off.
        switchToggle.onValueChanged.AddListener(_ => switchGraphics.ToggleButton());
        var hover = new GameObject("changeBackgroundColor").AddComponent<changeBackgroundColor>();
        hover.Background = Ui<Image>("Background").gameObject;
        // The background starts in defaultcolor, read from the component itself.
        hover.Background.GetComponent<Image>().color = hover.defaultcolor;
        var fluid = new GameObject("changeFluidColor").AddComponent<changeFluidColor>();
        (fluid.Left, fluid.Center, fluid.Right) = (Ui<Image>("Left").gameObject, Ui<Image>("Center").gameObject, Ui<Image>("Right").gameObject);
        fluid.Scene = scene;
        // This is the same panel as player.panelObstructFileLoad.
        new GameObject("ToggleObstruction").AddComponent<ToggleObstruction>().Obstruction = player.panelObstructFileLoad.gameObject;
        var settings = new GameObject("ToggleSettingspane").AddComponent<ToggleSettingspane>();
        settings.Settingspane = Ui("Settingspane", null, false);
        // This is the same object as player.openImportPaneBig.
        settings.Import = player.openImportPaneBig.gameObject;
        var animated = Ui<Animator>("Animationcontrol");
        // Killanimation and reviveanimation hold one and the same Animator.
        new GameObject("Killanimation").AddComponent<Killanimation>().Animationcontrol = animated;
        new GameObject("reviveanimation").AddComponent<reviveanimation>().Animationcontrol = animated;
        // This component is added with no fields set.
        new GameObject("ObstructmyButtons").AddComponent<ObstructmyButtons>();
    }
}
