/*
 * xUnit tests that drive the player through its GameManager singleton and through scene objects
 * looked up by name, using helpers inherited from Player (dir, Sequence, Open, Frames, Get, Set).
 * Each test changes state by opening files, typing addresses, feeding simulated mouse, scroll and
 * touch input, or moving sliders. It then lets frames run and asserts on the resulting scene, UI
 * and render settings.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Player
{
    [Fact]
    public void OpenSequenceNamesA4dsAndA4dvFolderAndRefusesAMissingFile()
    {
        var game = GameManager.instance;
        // A path that does not exist is refused and leaves the sequence name and path unset.
        Assert.False(game.OpenSequence(Path.Combine(dir, "missing.4ds")));
        Assert.Null(game.sequenceName);
        Assert.Null(game.sequencePath);

        Assert.True(game.OpenSequence(Sequence("a/take.4ds")));
        // For a plain .4ds file, the name and label are the file name, and the path is its folder
        // with a trailing "/".
        Assert.Equal(("take.4ds", Path.Combine(dir, "a") + "/", "take.4ds"), (game.sequenceName, game.sequencePath, game.sequenceLabel));
        Assert.False(game.fromnetwork);

        // This call is made only so that b/take.4ds exists beside the .4dv written next.
        Sequence("b/take.4ds");
        File.WriteAllText(Path.Combine(dir, "b", "take.4dv"), "Take B");
        Assert.True(game.OpenSequence(Path.Combine(dir, "b", "take.4dv")));
        // A .4dv takes its name from the folder ("b") and its path from that folder's parent, and
        // its label is the file's text.
        Assert.Equal(("b", dir, "Take B"), (game.sequenceName, game.sequencePath, game.sequenceLabel));
        Assert.Equal(dir, game.lastDirectory);
    }

    [Fact]
    public void SoundBesideASequencePrefersWavThenMp3AndNeitherLeavesItOff()
    {
        File.WriteAllBytes(Path.Combine(dir, "both.wav"), new byte[8]);
        File.WriteAllBytes(Path.Combine(dir, "both.mp3"), new byte[8]);
        File.WriteAllBytes(Path.Combine(dir, "song.mp3"), new byte[8]);
        Open("both.4ds");
        // Two frames run before the clip is read.
        Frames(2);
        Assert.Equal("both.wav", Get<AudioSource>("sourceAudio").clip.name);
        Open("song.4ds");
        Frames(2);
        Assert.Equal("song.mp3", Get<AudioSource>("sourceAudio").clip.name);
        // When a sound is found, the Sync4DS component is enabled.
        Assert.True(Get<unity4dv.Sync4DS>("fdvsequence4DS").enabled);

        // No wav or mp3 is written for "mute", so no clip loads, the sound button is disabled and
        // sync stays off.
        Open("mute.4ds");
        Frames(2);
        Assert.Null(Get<AudioSource>("sourceAudio").clip);
        Assert.False(Get<Button>("SoundButton").interactable);
        Assert.False(Get<unity4dv.Sync4DS>("fdvsequence4DS").enabled);
    }

    [Theory]
    [InlineData("", false)]
    [InlineData("http://127.0.0.1/page", false)]
    [InlineData("http://127.0.0.1/take.4dr", true)]
    [InlineData("holosys://127.0.0.1/live", true)]
    [InlineData("ftp://127.0.0.1/take.4ds", false)]
    public void TheProceedButtonFollowsTheAddress(string address, bool shown)
    {
        var field = Get<InputField>("URLInput");
        // Setting a different address first makes every case, even the empty one, a real change of
        // text.
        field.text = "holosys://127.0.0.1/other";
        field.text = address;
        // Only a .4dr address over http, or a holosys address, shows the proceed button.
        Assert.Equal(shown, Get("ProcedURL").activeSelf);
    }

    [Fact]
    public void ALiveAddressGoesStraightThroughWithoutATimeline()
    {
        var field = Get<InputField>("URLInput");
        field.text = "holosys://127.0.0.1/live";
        Get<PlayerManager>("PlayerManager").proceedURL(field);
        Frames();
        Assert.Equal("holosys://127.0.0.1/live", GameManager.instance.sequenceName);
        Assert.True(Get("sequenceLabel").activeSelf && Get("buttonSettings").activeSelf);
        Assert.False(Get("timeline").activeSelf);
        Assert.False(Get("HTTPdownload").activeSelf);
        // A live address opens without a timeline or download panel and leaves the plugin
        // uninitialised.
        Assert.False(Plugin.IsInitialized);
    }

    [Fact]
    public void TheTrackballClampsPitchAndDistanceAndATouchWithNoTimeHoldsStill()
    {
        var camera = Get("_mainCamera").transform;
        var target = Get("_target").transform;
        Input.HoldMouseButton();
        Frames(2);
        Input.HoldMouseButton();
        Input.SetAxis("Mouse Y", 1);
        Frames();
        // 350 is how localEulerAngles shows a pitch of -10.
        Assert.Equal(350, camera.localEulerAngles.x, 2);
        Input.HoldMouseButton();
        Input.SetAxis("Mouse Y", -1);
        Frames(3);
        // Three frames of downward drag stop at 50.
        Assert.Equal(50, camera.localEulerAngles.x, 2);

        Input.SetAxis("Mouse ScrollWheel", 10);
        Frames();
        // A large scroll settles at a distance of 5.
        Assert.Equal(5, Vector3.Distance(camera.localPosition, target.localPosition), 3);
        // Two touches moving apart by 20 each zoom in until the distance is 0.5.
        Program.Run(new[] { "touch", "600", "300", "-20", "0", "700", "300", "20", "0" });
        Frames();
        Assert.Equal(0.5f, Vector3.Distance(camera.localPosition, target.localPosition), 3);

        Input.HoldMouseButton();
        Input.SetAxis("Mouse X", 0.01f);
        Frames();
        var held = camera.localPosition;
        Input.AddTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(30, 0), deltaTime = 0 });
        Frames();
        // A touch whose deltaTime is 0 leaves the camera where it was for that frame, and the next
        // frame moves it again.
        Assert.Equal(held, camera.localPosition);
        Frames();
        Assert.NotEqual(held, camera.localPosition);
    }

    [Fact]
    public void TheFirstTurnOnUsesDefaultsAndDarkModeKeepsAmbientBlackWithABrighterSky()
    {
        var lighting = Get<LightingManager>("LightingManager");
        Set("ITSlider", 0.5f);
        Set("AZSlider", 10);
        Set("RASlider", 20);
        lighting.ToggleActivate();
        // The first activation ignores the slider values set above and resets them to 1, 0 and 0.
        Assert.Equal((1f, 0f, 0f), (Get<Slider>("ITSlider").value, Get<Slider>("AZSlider").value, Get<Slider>("RASlider").value));

        Set("ITSlider", 0.5f);
        // In dark mode, ambient light stays black and only its alpha follows the intensity.
        Assert.Equal(new Color(0, 0, 0, 0.5f), RenderSettings.ambientLight);
        Assert.Equal(1.17f, RenderSettings.skybox.GetColor("_Tint").g, 3);
        Assert.False(Get<Renderer>("floorObject").sharedMaterial.values.ContainsKey("_EmissionColor"));
    }
}
