/*
 * Drives the player scene through its user-facing jobs, one xUnit fact per job. Each fact runs on
 * the fresh engine, scene and temporary folder that the Player base class builds in its
 * constructor. Tests reach scene objects by name through Get, advance the engine with Frames, and
 * act through the scripts' public handlers, simulated keys and mouse, slider values, or
 * command-style Program.Run calls. Sequences are small text files written by Sequence or Open, so
 * the frame counts, frame rates and figures asserted here trace back to what those helpers write.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the player, in the order of the project's list.</summary>
public class JobTests : Player
{
    /// <summary>
    /// Gives the name of the sprite on the named object's Image; the tests use it to tell which
    /// icon a button shows.
    /// </summary>
    static string Sprite(string name) => Get<Image>(name).sprite.name;
    /// <summary>
    /// Assumes the first setting of the PlayerManager's post-process profile is the colour grading;
    /// the cast throws if another effect comes first.
    /// </summary>
    static ColorGrading Grading => (ColorGrading)Get<PlayerManager>("PlayerManager").Postprocessprofile.settings[0];

    [Fact]
    public void StartWithoutSequenceShowsTheOpenMenuFadesInAndKeepsOneGameManager()
    {
        Assert.True(Get("menuFileLoad").activeSelf);
        Assert.True(Get("panelObstructFileLoad").activeSelf);
        Assert.False(Get("timeline").activeSelf);
        Assert.False(Get("buttonSettings").activeSelf);
        // Twenty-five frames let the start fade finish; the blank overlay must then be fully
        // transparent and switched off.
        Frames(25);
        Assert.Equal(0, Get<Image>("blank").color.a);
        Assert.False(Get("blank").activeSelf);

        // Loading the same scene again must keep the first GameManager as the instance and leave
        // exactly one object carrying that component.
        var first = GameManager.instance;
        SceneManager.LoadScene("Player4DS");
        Frames();
        Assert.Same(first, GameManager.instance);
        Assert.Single(EngineLoop.Objects, o => o.GetComponent<GameManager>() != null);
    }

    [Fact]
    public void OpeningA4dsShowsAndPlaysItWithTheSoundBesideIt()
    {
        // A sound file with the same base name as the sequence; its contents are never inspected,
        // and the player is expected to load it as the clip and enable the sound button.
        File.WriteAllBytes(Path.Combine(dir, "take.wav"), new byte[64]);
        Open("take.4ds");
        Frames(10);
        Assert.Equal("take.4ds", Get<Text>("sequenceLabel").text);
        Assert.True(Get("timeline").activeSelf && Get("buttonSettings").activeSelf);
        Assert.True(Plugin.IsPlaying);
        Assert.True(Plugin.CurrentFrame > 0);
        Assert.True(Get<Renderer>("fdvsequence4DS").enabled);
        Assert.True(Get<Button>("SoundButton").interactable);
        Assert.Equal("take.wav", Get<AudioSource>("sourceAudio").clip.name);
        // Opening also stores the sequence's folder under the sequencepath preference.
        Assert.Equal(dir, PlayerPrefs.GetString("sequencepath"));
    }

    [Fact]
    public void TheDialogOpensA4dvFolderAndRefusesAFileThatIsNoSequence()
    {
        Sequence("take/take.4ds");
        File.WriteAllText(Path.Combine(dir, "take", "take.4dv"), "Dancer, take 2");
        var other = Path.Combine(dir, "notes.4ds");
        File.WriteAllText(other, "just some notes");
        // Console input feeds the open dialog one path per call: first the 4dv file, then a text
        // file with a .4ds name that is not a sequence, then an empty line.
        Console.SetIn(new StringReader(Path.Combine(dir, "take", "take.4dv") + "\n" + other + "\n\n"));

        Get<PlayerManager>("PlayerManager").OpenSequence();
        Frames(3);
        // The 4dv file's text is expected to become the sequence label.
        Assert.Equal("Dancer, take 2", Get<Text>("sequenceLabel").text);
        Assert.True(Plugin.IsPlaying);

        // This call reads notes.4ds, which must raise the ErrorFile panel.
        Get<PlayerManager>("PlayerManager").OpenSequence();
        Frames();
        Assert.True(Get("ErrorFile").activeSelf);

        // This call reads the empty line; the label must still show the earlier sequence, and the
        // error panel stays shown.
        Get<PlayerManager>("PlayerManager").OpenSequence();
        Frames();
        Assert.Equal("Dancer, take 2", Get<Text>("sequenceLabel").text);
        Assert.True(Get("ErrorFile").activeSelf);
    }

    [Fact]
    public void AnAddressServedHerePlaysFromTheNetworkAndADeadOneShowsErrorURL()
    {
        int port = FreePort();
        using var server = Serve(port, File.ReadAllText(Sequence("served.4ds")));
        var field = Get<InputField>("URLInput");
        // A second FreePort call gives a port nothing listens on, so proceedURL must show ErrorURL
        // at once, without running a frame.
        field.text = $"http://127.0.0.1:{FreePort()}/gone.4ds";
        Get<PlayerManager>("PlayerManager").proceedURL(field);
        Assert.True(Get("ErrorURL").activeSelf);

        field.text = $"http://127.0.0.1:{port}/served.4ds";
        // Setting the field's text raises onValueChanged, which is expected to bring up the
        // ProcedURL control before the address is proceeded.
        Assert.True(Get("ProcedURL").activeSelf);
        Get<PlayerManager>("PlayerManager").proceedURL(field);
        Frames(5);
        // Five frames after proceeding, the plugin must report a network source and be playing
        // past frame zero.
        Assert.Equal(unity4dv.SOURCE_TYPE.Network, Plugin.SourceType);
        Assert.True(Plugin.IsPlaying && Plugin.CurrentFrame > 0);
        Assert.True(Get("timeline").activeSelf);
    }

    [Fact]
    public void TheBigImportPaneOpensAndClosesAndTheBigButtonFadesIntoTheSmallOne()
    {
        var player = Get<PlayerManager>("PlayerManager");
        player.openImportPaneBigevent();
        Assert.True(Get("openImportPaneBig").activeSelf);
        Assert.False(Get("menuFileLoad").activeSelf);
        // Escape is read on the next frame and closes the big import pane.
        Input.PressKey(KeyCode.Escape);
        Frames();
        Assert.False(Get("openImportPaneBig").activeSelf);

        // The handler is called by name through Program.Run. The menu is still active right after;
        // 25 frames later it is expected to be inactive, with its animator off, its inner image
        // nearly transparent and the small file button fully opaque.
        Program.Run(new[] { "call", "PlayerManager.HideBigOpenButton" });
        Assert.True(Get("menuFileLoad").activeSelf);
        Frames(25);
        Assert.False(Get("menuFileLoad").activeSelf);
        Assert.False(Get<Animator>("menuFileLoad").enabled);
        Assert.True(Get("menuFileLoad").transform.Find("Image").GetComponent<Image>().color.a < 0.06f);
        Assert.Equal(1, Get<Image>("buttonFileLoad").color.a);
    }

    [Fact]
    public void PlaybackByButtonAndSpaceStepsFramesAndShowsDayOrNightIcons()
    {
        Open("take.4ds");
        var time = Get<TimelineManager>("TimelineManager");
        // Playback starts on open, so the first PlayPause pauses; the icon is the night variant,
        // the theme the scene starts in.
        time.PlayPause();
        Assert.False(Plugin.IsPlaying);
        Assert.Equal("playNight", Sprite("_playPauseButton"));
        // Space is processed on the next frame and toggles playback back on.
        Input.PressKey(KeyCode.Space);
        Frames();
        Assert.True(Plugin.IsPlaying);
        Assert.Equal("pauseNight", Sprite("_playPauseButton"));

        // Stepping pauses playback; the first NextFrame also sets a baseline, so the next step can
        // be checked as one frame on and the step back as one frame back.
        time.NextFrame();
        int frame = Plugin.CurrentFrame;
        time.NextFrame();
        Assert.Equal(frame + 1, Plugin.CurrentFrame);
        time.PreviousFrame();
        Assert.Equal(frame, Plugin.CurrentFrame);
        Assert.False(Plugin.IsPlaying);

        // Playback is paused at this point, so after the switch to the day theme PlayPause resumes
        // it and shows pauseDay; NextFrame then pauses again and shows playDay.
        Get<ToggleDarkLightScene>("ToggleDarkLightScene").onScenechange();
        time.PlayPause();
        Assert.Equal("pauseDay", Sprite("_playPauseButton"));
        time.NextFrame();
        Assert.Equal("playDay", Sprite("_playPauseButton"));
    }

    [Fact]
    public void TheTimeTextPadsUnderTenSecondsAndTheFrameDisplayShowsFiveDigits()
    {
        Open("take.4ds", 600);
        var time = Get<TimelineManager>("TimelineManager");
        time.PlayPause();
        // Sequence writes 30 fps, so frame 45 is 1.5 s, shown as 01:50 with the seconds padded to
        // two digits; 45 of 600 frames puts the progress bar at 7.5.
        Plugin.GotoFrame(45);
        Frames();
        Assert.Equal("01:50", Get<Text>("_timeTextUI").text);
        Assert.Equal(7.5f, Get<ProgressBar.ProgressBarBehaviour>("_timelineUI").Value, 3);
        // Frame 330 is 11.00 s, which needs no padding and shows as 11:00.
        Plugin.GotoFrame(330);
        Frames();
        Assert.Equal("11:00", Get<Text>("_timeTextUI").text);
        // Clicking the timecode switches the readout to the frame number padded to five digits,
        // and the cursor text shows the same.
        time.OnPointerClickOnTimecode();
        Frames();
        Assert.Equal("00330", Get<Text>("_timeTextUI").text);
        Assert.Equal("00330", Get<Text>("timeCursorText").text);
    }

    [Fact]
    public void ScrubbingSeeksWherePressedAndResumesAfterwards()
    {
        Open("take.4ds");
        var time = Get<TimelineManager>("TimelineManager");
        // The mouse sits a quarter of the way along 800 pixels that start at x 240; the press is
        // expected to seek to frame 74 of 300 and place the cursor at x 440.
        Input.mousePosition = new Vector3(240 + 800 * 0.25f, 60, 0);
        // Pressing pauses, shows the cursor and disables the camera's TrackballPhysic while
        // scrubbing.
        time.OnPointerDownOnTimeline();
        Assert.Equal(74, Plugin.CurrentFrame);
        Assert.False(Plugin.IsPlaying);
        Assert.True(Get("_timeCursor").activeSelf);
        Assert.Equal(440, Get("_timeCursor").transform.position.x);
        Assert.False(Get<TrackballPhysic>("_mainCamera").enabled);

        // Positions outside the bar clamp: far left gives frame 0 with the cursor at x 240, and
        // far right gives the last frame, 299.
        Input.mousePosition = new Vector3(-50, 60, 0);
        time.OnDragOnTimeline();
        Assert.Equal(0, Plugin.CurrentFrame);
        Assert.Equal(240, Get("_timeCursor").transform.position.x);
        Input.mousePosition = new Vector3(5000, 60, 0);
        time.OnDragOnTimeline();
        Assert.Equal(299, Plugin.CurrentFrame);

        // Ending the drag resumes playback and hides the cursor again.
        time.OnDragOnTimelineEnd();
        Assert.True(Plugin.IsPlaying);
        Assert.False(Get("_timeCursor").activeSelf);
    }

    [Fact]
    public void FullScreenAndBackRestoreTheWindowSize()
    {
        var time = Get<TimelineManager>("TimelineManager");
        int width = Screen.width, height = Screen.height;
        // Full screen is expected at 1920 by 1080. The second click must restore the window size
        // read before the first, and the icon alternates between winScreen and fullScreen.
        time.OnButtonFullScreenClicked();
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Assert.Equal("winScreen", Sprite("_fullScreenButton"));
        time.OnButtonFullScreenClicked();
        Assert.Equal((width, height), (Screen.width, Screen.height));
        Assert.Equal("fullScreen", Sprite("_fullScreenButton"));
    }

    [Fact]
    public void SettingsAndVolumePanelsTheClosingButtonAndTheVolumeIcon()
    {
        var time = Get<TimelineManager>("TimelineManager");
        // Opening volume inside settings shows both panels plus _fakeButton, a cover whose click
        // closes all three.
        time.OnButtonSettingsClicked();
        time.OnButtonVolumeClicked();
        Assert.True(Get("_settingsPanel").activeSelf && Get("_fakeButton").activeSelf && Get("_volumePanel").activeSelf);
        // The icon follows the slider value: zero shows volumeOff and 0.3 shows volumeOn.
        Set("volumeSlider", 0);
        Assert.Equal("volumeOff", Sprite("_volumeButton"));
        Set("volumeSlider", 0.3f);
        Assert.Equal("volumeOn", Sprite("_volumeButton"));
        // Holding the volume control disables the trackball camera, and releasing it enables the
        // camera again.
        time.OnPointerDownOnVolume();
        Assert.False(Get<TrackballPhysic>("_mainCamera").enabled);
        time.OnPointerUpOnVolume();
        Assert.True(Get<TrackballPhysic>("_mainCamera").enabled);
        time.OnFakeButtonClicked();
        Assert.False(Get("_settingsPanel").activeSelf || Get("_fakeButton").activeSelf || Get("_volumePanel").activeSelf);
    }

    [Fact]
    public void ShadedThenTexturedSwapTheSequenceMaterial()
    {
        Open("take.4ds");
        // Keeps the textured material, so the test can check that the textured toggle restores
        // that same instance.
        var textured = SequenceMaterial;
        // Setting isOn raises onValueChanged, and each toggle is expected to switch the other off.
        Get<Toggle>("_shadedToggled").isOn = true;
        Assert.Equal("Sequence/Shaded", SequenceMaterial.shader.name);
        Assert.False(Get<Toggle>("_texturedToggle").isOn);
        Get<Toggle>("_texturedToggle").isOn = true;
        Assert.Same(textured, SequenceMaterial);
        Assert.False(Get<Toggle>("_shadedToggled").isOn);
    }

    [Fact]
    public void TheRigSpinsUntilTheFirstClickThenATouchOrbitsAndStopAnimStopsTheAnimator()
    {
        var rig = Get("_cameraParent").transform;
        // Before any click the rig turns one degree of local y per frame, so three frames add 3.
        float spun = rig.localEulerAngles.y;
        Frames(3);
        Assert.Equal(spun + 3, rig.localEulerAngles.y, 3);
        // Holding the mouse stops the spin; after that, a touch moves the camera while the rig's
        // angle stays put.
        Input.HoldMouseButton();
        Frames(2);
        spun = rig.localEulerAngles.y;
        var camera = Get("_mainCamera").transform;
        var before = camera.localPosition;
        // The touch arguments go through Program.Run; the camera must move by more than 0.05 yet
        // stay 3 units from the target.
        Program.Run(new[] { "touch", "700", "300", "40", "0" });
        Frames();
        Assert.Equal(spun, rig.localEulerAngles.y);
        Assert.True(Vector3.Distance(before, camera.localPosition) > 0.05f);
        Assert.Equal(3, Vector3.Distance(camera.localPosition, Get("_target").transform.localPosition), 3);

        // StopAnim disables the camera's Animator.
        Get<TrackballPhysic>("_mainCamera").StopAnim();
        Assert.False(Get<Animator>("_mainCamera").enabled);

        // A scene registered on the fly builds the same player with the camera tilted 20 degrees
        // on x; holding the mouse must leave that tilt unchanged.
        EngineLoop.RegisterScene("Tilted", () => { Player4DSScene.Build(); Get("_mainCamera").transform.localEulerAngles = new Vector3(20, 0, 0); });
        SceneManager.LoadScene("Tilted");
        Frames();
        Input.HoldMouseButton();
        Frames(2);
        var tilted = Get("_mainCamera").transform.localEulerAngles;
        Assert.Equal((20f, 0f), (MathF.Round(tilted.x, 3), MathF.Round(tilted.y, 3)));
    }

    [Fact]
    public void RelightingFollowsTheSlidersMovesAndComesBackAfterOffAndOn()
    {
        var lighting = Get<LightingManager>("LightingManager");
        // The theme is switched before relighting is turned on, and the expected intensities,
        // readout, ambient light, floor emission and sky tint are those for intensity 0.5 in that
        // state.
        Get<ToggleDarkLightScene>("ToggleDarkLightScene").onScenechange();
        lighting.ToggleActivate();
        Set("ITSlider", 0.5f);
        Assert.Equal(1, lighting.relightSources[0].RelightSpotlightsource.intensity);
        Assert.Equal(0.125f, lighting.basicLightSources[0].BasicSpotlightsource.intensity);
        Assert.Equal(0.3f, lighting.ShadowSpotlightsource.intensity);
        // The intensity readout drops the leading zero and shows two decimals.
        Assert.Equal(".50", Get<TextMeshProUGUI>("Intensity").text);
        Assert.Equal(0.475f, RenderSettings.ambientLight.r, 4);
        Assert.Equal(0.22f, Get<Renderer>("floorObject").material.GetColor("_EmissionColor").r, 4);
        Assert.Equal(0.235f, RenderSettings.skybox.GetColor("_Tint").g, 4);

        // The azimuth and RA sliders set the pivot angles checked below, and the azimuth readout
        // ends with a degree sign.
        Set("AZSlider", 40);
        Set("RASlider", 30);
        Assert.Equal(320, lighting.PivotNorthRelight.transform.localEulerAngles.x, 2);
        Assert.Equal(20, lighting.PivotSoutEastRelight.transform.localEulerAngles.x, 2);
        Assert.Equal(30, lighting.PivotRelightSpotlight.transform.localEulerAngles.y, 2);
        Assert.Equal("40°", Get<TextMeshProUGUI>("Azimuth").text);

        // Starting the light motion shows the pause icon, and after 12 frames both sliders are
        // expected at 40. After stopmotions, five more frames leave RASlider where it was.
        lighting.toggleplaypause();
        Assert.Equal("PausemotionLight", Sprite("Motionplaypause"));
        Frames(12);
        Assert.Equal(40, Get<Slider>("AZSlider").value, 2);
        Assert.Equal(40, Get<Slider>("RASlider").value, 2);
        lighting.stopmotions();
        Assert.Equal("PlaymotionLight", Sprite("Motionplaypause"));
        Frames(5);
        Assert.Equal(40, Get<Slider>("RASlider").value, 2);

        // Switching relighting off puts the sliders at 1, 0 and 0 and the sky tint's red at 0.47;
        // switching it on again brings back the values held before.
        lighting.ToggleActivate();
        Assert.Equal((1f, 0f, 0f), (Get<Slider>("ITSlider").value, Get<Slider>("AZSlider").value, Get<Slider>("RASlider").value));
        Assert.Equal(0.47f, RenderSettings.skybox.GetColor("_Tint").r);
        lighting.ToggleActivate();
        Assert.Equal(0.5f, Get<Slider>("ITSlider").value);
        Assert.Equal(40, Get<Slider>("AZSlider").value, 2);
        Assert.Equal(40, Get<Slider>("RASlider").value, 2);
    }

    [Fact]
    public void TheThemeSwapsSpritesLabelsSkyFloorAndLightsAndTheAccentToggles()
    {
        var theme = Get<ToggleDarkLightScene>("ToggleDarkLightScene");
        var basic = Get<LightingManager>("LightingManager").basicLightSources[0].BasicSpotlightsource;
        // Each onScenechange call flips the theme. This first call goes to light: light sprites,
        // black labels, the light sky and floor materials, the basic spotlight off and the light
        // label shown.
        theme.onScenechange();
        Assert.Equal("settingsLight", Sprite("buttonSettings"));
        Assert.Equal(Color.black, Get<Text>("sequenceLabel").color);
        Assert.Equal(Color.black, Get<TextMeshProUGUI>("Azimuth").color);
        Assert.Same(theme._skyboxLightMode, RenderSettings.skybox);
        Assert.Same(theme._floorLightMode, Get<Renderer>("floorObject").sharedMaterial);
        Assert.False(basic.enabled);
        Assert.True(Get("LabelLight").activeSelf && !Get("LabelDark").activeSelf);
        // The second call restores the dark theme's sprites, white labels, dark sky and basic
        // spotlight.
        theme.onScenechange();
        Assert.Equal("settingsDark", Sprite("buttonSettings"));
        Assert.Equal(Color.white, Get<Text>("sequenceLabel").color);
        Assert.Same(theme._skyboxDarkMode, RenderSettings.skybox);
        Assert.True(basic.enabled);

        var accent = Get<changeFluidColor>("changeFluidColor");
        // Each toggleflag call flips the accent: the first gives Center the colour (0, 0.75, 1),
        // and the second leaves Right white.
        accent.toggleflag();
        Assert.Equal(new Color(0, 0.75f, 1), Get<Image>("Center").color);
        accent.toggleflag();
        Assert.Equal(Color.white, Get<Image>("Right").color);
    }

    [Fact]
    public void LitTakesTheVertexColourShaderOnlyOnASequenceWithVertexColours()
    {
        // The LIT button picks the vertex-colour lit shader only when the sequence file says
        // HasVertexColor=True. It also updates the main label and icon, records Lit as the active
        // shader, and turns the unlit label white.
        Open("coloured.4ds", vertexColor: true);
        Get<setShader>("LIT").changeshader();
        Assert.Equal("Sequence/ColorVertexLit", SequenceMaterial.shader.name);
        Assert.Equal("LIT", Get<TextMeshProUGUI>("Mainlabel").text);
        Assert.Equal("shaderLit", Get<Image>("MainImage").sprite.name);
        var theme = Get<ToggleDarkLightScene>("ToggleDarkLightScene");
        Assert.Equal(ToggleDarkLightScene.ActiveShader.Lit, theme.current);
        Assert.Equal(Color.white, Get<TextMeshProUGUI>("ShaderLabelUnlit").color);

        // A sequence without vertex colours gets Sequence/Lit from the same button.
        Open("plain.4ds");
        Get<setShader>("LIT").changeshader();
        Assert.Equal("Sequence/Lit", SequenceMaterial.shader.name);
    }

    [Fact]
    public void ColourReplacementPresetsRangeToggleAndReset()
    {
        var replace = Get<ColorReplacementmanager2>("ColorReplacementmanager2");
        // A picker colour reaches the material on the next frame with each channel halved and
        // alpha 0.5.
        Get<FlexibleColorPicker>("Replacement_Picker").color = new Color(0.2f, 0.4f, 0.6f);
        Frames();
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.5f), SequenceMaterial.GetColor("_replacementColor"));
        // The mirror preset needs two frames before its white replacement colour and 0.96 specular
        // show. Glass sets alpha at once, and setNormal brings the halved picker colour back after
        // a frame.
        replace.setMirror();
        Frames(2);
        Assert.Equal(Color.white, SequenceMaterial.GetColor("_replacementColor"));
        Assert.Equal(0.96f, SequenceMaterial.GetFloat("_specularIntensity"));
        replace.setGlass();
        Assert.Equal(0.125f, SequenceMaterial.GetFloat("_alpha"));
        replace.setNormal();
        Frames();
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.5f), SequenceMaterial.GetColor("_replacementColor"));

        // With RangeSlider at 1.5, the readout shows 75% and _range follows the slider.
        // ToggleActivate then alternates _range between 0.4 and 0.
        Set("RangeSlider", 1.5f);
        Assert.Equal("75%", Get<TextMeshProUGUI>("Range").text);
        Assert.Equal(1.5f, SequenceMaterial.GetFloat("_range"));
        replace.ToggleActivate(Get<Slider>("RangeSlider"));
        Assert.Equal(0.4f, SequenceMaterial.GetFloat("_range"));
        replace.ToggleActivate(Get<Slider>("RangeSlider"));
        Assert.Equal(0, SequenceMaterial.GetFloat("_range"));

        // Resetting puts the slider back to 0.4 and the picker to white; after a frame, the
        // replacement colour is half grey.
        replace.Resetting();
        Frames();
        Assert.Equal(0.4f, Get<Slider>("RangeSlider").value);
        Assert.Equal(Color.white, Get<FlexibleColorPicker>("Replacement_Picker").color);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), SequenceMaterial.GetColor("_replacementColor"));
    }

    [Fact]
    public void ReplacementSetupsCycleTheirShadersAndControlsWithOnePickerAtATime()
    {
        var setups = Get<ColorReplacmentManager>("ColorReplacmentManager");
        // While Unlit holds its starting value, Toggleshader alternates between the unlit
        // replacement shader and plain Unlit/Texture, whose button sprite reads NoReplace.
        setups.Toggleshader();
        Assert.Equal("ColorReplace/Unlit", SequenceMaterial.shader.name);
        Assert.True(Get("Controlpane").activeSelf);
        Assert.False(Get("Colorpane").activeSelf || Get("Slider_Metallic").activeSelf);
        setups.Toggleshader();
        Assert.Equal("Unlit/Texture", SequenceMaterial.shader.name);
        Assert.Equal("NoReplace", Sprite("Button_ToggleSetup"));

        setups.Unlit = false;
        // With Unlit false, Toggleshader steps through Metallic, Specular and Lit, and each step
        // shows only its own sliders or panes.
        setups.Toggleshader();
        Assert.Equal("ColorReplace/Metallic", SequenceMaterial.shader.name);
        Assert.True(Get("Slider_Metallic").activeSelf && !Get("Slider_Specular").activeSelf && !Get("Button_SpecularColor").activeSelf);
        setups.Toggleshader();
        Assert.Equal("ColorReplace/Specular", SequenceMaterial.shader.name);
        Assert.True(!Get("Slider_Metallic").activeSelf && Get("Slider_Specular").activeSelf && Get("Button_SpecularColor").activeSelf);
        // Slider_Specular writes _specularIntensity through its onValueChanged handler.
        Set("Slider_Specular", 0.7f);
        Assert.Equal(0.7f, SequenceMaterial.GetFloat("_specularIntensity"));
        setups.Toggleshader();
        Assert.Equal("ColorReplace/Lit", SequenceMaterial.shader.name);
        Assert.True(Get("Colorpane").activeSelf && !Get("Controlpane").activeSelf);

        // Opening the replacement picker closes the input picker. Its colour reaches the swatch
        // button after a frame, and a second ReplacementPicker call closes it.
        setups.InputPicker();
        setups.ReplacementPicker();
        Assert.True(Get("Replacement_Picker").activeSelf && !Get("Input_Picker").activeSelf);
        Get<FlexibleColorPicker>("Replacement_Picker").color = Color.black;
        Frames();
        Assert.Equal(Color.black, Get<Image>("Button_ReplacementColor").color);
        setups.ReplacementPicker();
        Assert.False(Get("Replacement_Picker").activeSelf);
    }

    [Fact]
    public void APresetColourReachesThePickerTheSwatchAndTheReadout()
    {
        Get<ColorReplacmentManager>("ColorReplacmentManager").InputPicker();
        Frames();
        // setgold sets the input picker's colour. After a frame the same colour is on the swatch,
        // and the readouts show red, hue and saturation as whole percents.
        Get<ColorPrefabManager>("Input_Picker").setgold();
        Frames();
        Assert.Equal(new Color(0.853f, 0.5506039f, 0.133f), Get<FlexibleColorPicker>("Input_Picker").color);
        Assert.Equal(new Color(0.853f, 0.5506039f, 0.133f), Get<Image>("setFlexibleColor").color);
        Assert.Equal("85%", Get<Text>("Rv").text);
        Assert.Equal("9%", Get<Text>("Hv").text);
        Assert.Equal("84%", Get<Text>("Sv").text);
        // ToggleRGBHSV switches the readout from HSV to RGB.
        Get<HSVRGBUpdate>("Input_Picker").ToggleRGBHSV();
        Assert.True(Get("RGBOption").activeSelf && !Get("HSVOption").activeSelf);
    }

    [Fact]
    public void EachGradingSliderOverridesItsValueAndQuitPutsThemBack()
    {
        var sliders = new[] { "Temperature", "Hueshift", "Saturation", "Contrast", "Red", "Green", "Blue" };
        // Each grading slider set to 42 must write its ColorGrading parameter and set its override
        // flag, and intensity 0.5 becomes a grey colour filter.
        foreach (var name in sliders) Set("Slider_" + name, 42);
        Set("Slider_Intensity", 0.5f);
        var g = Grading;
        Assert.Equal(new[] { 42f, 42, 42, 42, 42, 42, 42 }, new[] { g.temperature, g.hueShift, g.saturation, g.contrast, g.mixerRedOutRedIn, g.mixerGreenOutGreenIn, g.mixerBlueOutBlueIn }.Select(p => p.value));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), g.colorFilter.value);
        Assert.True(g.hueShift.overrideState);
        Assert.Equal("42", Get<Text>("T_Red").text);

        Open("take.4ds");
        // After opening, temperature still holds 42, while contrast and the red mixer are expected
        // back at 0 and 100.
        Assert.Equal(new[] { 42f, 0, 100 }, new[] { g.temperature, g.contrast, g.mixerRedOutRedIn }.Select(p => p.value));
        // Quitting puts temperature, hue, saturation and contrast back to 0, the three channel
        // mixers to 100 and the filter to white.
        EngineLoop.Quit();
        Assert.Equal(new[] { 0f, 0, 0, 0, 100, 100, 100 }, new[] { g.temperature, g.hueShift, g.saturation, g.contrast, g.mixerRedOutRedIn, g.mixerGreenOutGreenIn, g.mixerBlueOutBlueIn }.Select(p => p.value));
        Assert.Equal(Color.white, g.colorFilter.value);
    }

    [Fact]
    public void TheInformationPaneShowsALocalSequencesFiguresAndNoRatesForAnAddress()
    {
        // At 30 fps, 5400 frames last 180 seconds, expected as 0h 3m 0s 0ms; the tiny text file
        // gives 0 MByte for size and bitrate.
        Open("long.4ds", 5400);
        Get<InformationManager>("InformationManager").Toggleactivate();
        Frames();
        Assert.True(Get("pane").activeSelf);
        Assert.Equal(new[] { "1024px", "ASTC", "1200", "2000", "5400 frames", "0h 3m 0s 0ms", "30 FPS", "0 MByte", "0 MByte / s" },
            new[] { "Texturesize", "Textureencoding", "Vertexcount", "Trianglecount", "Framecount", "SequenceLength", "Framerate", "Filesize", "Bitrate_S" }.Select(n => Get<Text>(n).text));
        Assert.False(Get("HTTPdownload").activeSelf);

        // After a dead address is opened through GameManager, the pane shows both rates as
        // unavailable and shows the HTTP download row.
        GameManager.instance.OpenURL($"http://127.0.0.1:{FreePort()}/gone.4ds");
        Frames();
        Get<InformationManager>("InformationManager").Toggleactivate();
        Frames();
        Assert.Equal("unavailable", Get<Text>("Bitrate_F").text);
        Assert.Equal("unavailable", Get<Text>("Bitrate_S").text);
        Assert.True(Get("HTTPdownload").activeSelf);
    }

    [Fact]
    public void SmallControlsSettingsPaneObstructionHoverSwitchAndAnimation()
    {
        var settings = Get<ToggleSettingspane>("ToggleSettingspane");
        settings.togglesettings();
        Assert.True(Get("Settingspane").activeSelf);
        // Escape closes the settings pane, and a second Escape leaves it closed.
        Input.PressKey(KeyCode.Escape);
        Frames();
        Assert.False(Get("Settingspane").activeSelf);
        Input.PressKey(KeyCode.Escape);
        Frames();
        Assert.False(Get("Settingspane").activeSelf);
        Get<PlayerManager>("PlayerManager").openImportPaneBigevent();
        // toggleImport leaves the settings pane closed while the big import pane is active, and
        // opens it once that pane is inactive.
        settings.toggleImport();
        Assert.False(Get("Settingspane").activeSelf);
        Get("openImportPaneBig").SetActive(false);
        settings.toggleImport();
        Assert.True(Get("Settingspane").activeSelf);

        var obstruction = Get<ToggleObstruction>("ToggleObstruction");
        // Each toggleObstruct call flips the obstruction panel.
        obstruction.toggleObstruct();
        Assert.False(Get("panelObstructFileLoad").activeSelf);
        obstruction.toggleObstruct();
        Assert.True(Get("panelObstructFileLoad").activeSelf);

        var hover = Get<changeBackgroundColor>("changeBackgroundColor");
        // Hovering sets the background to selectedcolor, and BackToDefault restores defaultcolor.
        hover.ChangeColorOnHover();
        Assert.Equal(hover.selectedcolor, Get<Image>("Background").color);
        hover.BackToDefault();
        Assert.Equal(hover.defaultcolor, Get<Image>("Background").color);

        var graphics = Get<ButtonToggleGraphics>("ButtonToggleGraphics");
        // Turning the toggle on gives the thumb its active colour and moves toggleObject to x
        // 75.2; ResetButton turns it off, restores the default colour and moves it to -75.2.
        Get<Toggle>("ButtonToggleGraphics").isOn = true;
        Assert.Equal(graphics._thumbActiveColor, Get<Image>("Thumb").color);
        Assert.Equal(75.2f, Get("toggleObject").transform.localPosition.x);
        graphics.ResetButton();
        Assert.False(Get<Toggle>("ButtonToggleGraphics").isOn);
        Assert.Equal(graphics._thumbDefaultColor, Get<Image>("Thumb").color);
        Assert.Equal(-75.2f, Get("toggleObject").transform.localPosition.x);

        var animator = Get<Animator>("Animationcontrol");
        // Killanim stops the playable graph of the Animationcontrol animator, and reviveanim
        // starts it again.
        Get<Killanimation>("Killanimation").Killanim();
        Assert.False(animator.playableGraph.IsPlaying());
        Get<reviveanimation>("reviveanimation").reviveanim();
        Assert.True(animator.playableGraph.IsPlaying());
    }
}
