/*
 * Drives the 4D sequence player scene. On start it reads the sequence chosen in GameManager, sets
 * up the unity4dv plugin for a network or local source, and shows the UI pieces that match. For a
 * local file it looks for a .wav or .mp3 with the same base name, loads it into the AudioSource
 * and enables Sync4DS. The mesh renderer stays hidden until the plugin reports success or sends
 * its first model. The UI callbacks open a new file or URL by test-initializing the plugin and, on
 * success, handing the choice to GameManager. With no sequence chosen, the file menu appears
 * behind a fading black intro.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class PlayerManager : MonoBehaviour {
    public Transform fdvsequence4DS;
    public Transform menuFileLoad;
    public Transform panelObstructFileLoad;
    public Transform buttonFileLoad;
    public Transform buttonSettings;
    public Transform sequenceLabel;
    public Transform logoPlayerActive;
    public Transform logoFirstMenu;
    public Transform timeline;
    public Image blank;
    public AudioSource sourceAudio;
    public Transform SoundButton;
    public Transform openImportPaneBig;

    public InputField URLInput;
    public Button ProcedURL;

    public PostProcessProfile Postprocessprofile;

    /// <summary>
    /// Cached in Start; OpenSequence and proceedURL rely on Start having run.
    /// </summary>
    private unity4dv.Plugin4DS fdvPlugin4DS;
    /// <summary>
    /// Set once the mesh is made visible, so UpdateSequence acts only on the first model.
    /// </summary>
    private bool initialized;
    private bool sequenceIsLive = false;

    public GameObject ErrorURL, ErrorFile;

    public FileBrowser defaultFileBrowser;
    /// <summary>
    /// Set while the large import pane is open, so Update listens for Escape.
    /// </summary>
    private bool importpaneflag;

    /// <summary>
    /// Assigned by resetCameraColor from the profile's first setting; it is null until then.
    /// </summary>
    ColorGrading _colorGrading;

    void Start()
    {
        fdvPlugin4DS = fdvsequence4DS.GetComponent<unity4dv.Plugin4DS>();
        sequenceLabel.gameObject.SetActive(false);
        // Hidden until the sequence is known to load, so no empty or stale mesh is shown.
        fdvsequence4DS.GetComponent<MeshRenderer>().enabled = false;

        buttonFileLoad.gameObject.SetActive(false);
        menuFileLoad.gameObject.SetActive(false);
        panelObstructFileLoad.gameObject.SetActive(false);
        openImportPaneBig.gameObject.SetActive(false);
        logoPlayerActive.gameObject.SetActive(false);

        timeline.gameObject.SetActive(false);
        buttonSettings.gameObject.SetActive(false);

        var sync4DS = fdvsequence4DS.GetComponent<unity4dv.Sync4DS>();
        // Enabled later only if a matching audio file is found.
        sync4DS.enabled = false;

        // A null or empty name means no sequence has been chosen yet, which leads to the intro
        // branch at the end.
        if (GameManager.instance.sequenceName != null && GameManager.instance.sequenceName != "")
        {
            if (GameManager.instance.sequenceName.StartsWith("holosys://"))
            {
                sequenceIsLive = true;
            }
            // IF NOT SEQUENCE IS LIVE THEN SHOW DURATION LINE
            if (!sequenceIsLive)
            {
                timeline.gameObject.SetActive(true);
            }

            buttonSettings.gameObject.SetActive(true);
            buttonFileLoad.gameObject.SetActive(true);
            logoPlayerActive.gameObject.SetActive(true);
            logoFirstMenu.gameObject.SetActive(false);
            var labelText = sequenceLabel.GetComponent<Text>();
            labelText.text = GameManager.instance.sequenceLabel;
            sequenceLabel.gameObject.SetActive(true);

            if (GameManager.instance.fromnetwork)
            {
                fdvPlugin4DS.SourceType = unity4dv.SOURCE_TYPE.Network;
                fdvPlugin4DS.SequenceName = GameManager.instance.sequenceName;
                // For a network source, success is known right after Initialize, so the renderer
                // is enabled and playback starts here. On failure the mesh stays hidden.
                fdvPlugin4DS.Initialize(false);
                if (fdvPlugin4DS.IsInitialized)
                {
                    initialized = true;
                    fdvsequence4DS.GetComponent<MeshRenderer>().enabled = true;
                    fdvPlugin4DS.Play(true);

                }
            }
            else
            {
                string fileNameWithPath = GameManager.instance.sequencePath + GameManager.instance.sequenceName;
                // Drops the last four characters, taken to be the dot and extension. A name like
                // clip.4ds becomes clip, so the checks below look for clip.wav and then clip.mp3,
                // and a .wav wins when both exist.
                fileNameWithPath = fileNameWithPath.Substring(0, fileNameWithPath.Length - 4);
                string overrideAudioPath = string.Empty;
                if (File.Exists(fileNameWithPath + ".wav"))
                {
                    if (overrideAudioPath.Length > 0)
                        fileNameWithPath = overrideAudioPath;
                    // The clip loads over several frames, but Sync4DS and the sound button are
                    // enabled at once, before the clip is assigned.
                    StartCoroutine(LoadAudioClip(fileNameWithPath + ".wav"));
                    sync4DS.enabled = true;
                    SoundButton.GetComponent<Button>().interactable = true;
                }
                else if (File.Exists(fileNameWithPath + ".mp3"))
                {
                    if (overrideAudioPath.Length > 0)
                        fileNameWithPath = overrideAudioPath;
                    StartCoroutine(LoadAudioClip(fileNameWithPath + ".mp3"));
                    sync4DS.enabled = true;
                    SoundButton.GetComponent<Button>().interactable = true;
                }

                fdvPlugin4DS.SourceType = unity4dv.SOURCE_TYPE.Local;
                fdvPlugin4DS.SequenceName = GameManager.instance.sequenceName;
                fdvPlugin4DS.SequenceDataPath = GameManager.instance.sequencePath;
                fdvPlugin4DS._dataInStreamingAssets = false;
                // For a local source the mesh is revealed by UpdateSequence when the first model
                // arrives, not by checking IsInitialized.
                fdvPlugin4DS.OnNewModel += UpdateSequence;

                fdvPlugin4DS.Initialize(false);
                fdvPlugin4DS.Play(true);
            }
            
            //reset post camera
            resetCameraColor();
            GameManager.instance.firstScene = false;

            //ColorGrading Setting
            _colorGrading.colorFilter.Override(new Color(1, 1, 1));

        }
        else
        {
            menuFileLoad.gameObject.SetActive(true);
            panelObstructFileLoad.gameObject.SetActive(true);
            blank.gameObject.SetActive(true);
            // Started by name, so renaming Intro means this call no longer finds it.
            StartCoroutine("Intro");
        }
    }

    /// <summary>
    /// Button callback that swaps the small menu and its obstruction panel for the big import pane.
    /// Escape in Update closes the pane again but does not bring the menu back.
    /// </summary>
    public void openImportPaneBigevent(){
        menuFileLoad.gameObject.SetActive(false);
        panelObstructFileLoad.gameObject.SetActive(false);
        openImportPaneBig.gameObject.SetActive(true);
        importpaneflag = true;
    }
    

    void Update()
    {
        if (importpaneflag){
            if (Input.GetKeyDown(KeyCode.Escape)){
                openImportPaneBig.gameObject.SetActive(false);
                importpaneflag = false;
            }
        }
    }

    IEnumerator LoadAudioClip(string pathname)
    {
        WWW www = new WWW("file://" + pathname);
        while (!www.isDone)
        {
            yield return null;
        }
        sourceAudio.clip = www.GetAudioClip();
        www.Dispose();
    }

    /// <summary>
    /// Subscribed to OnNewModel for local sequences; the flag makes every call after the first do
    /// nothing.
    /// </summary>
    void UpdateSequence()
    {
        if (!initialized)
        {
            initialized = true;
            fdvsequence4DS.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Shows a native dialog limited to one .4dv or .4ds file, opening in GameManager's last
    /// directory. Cancelling gives an empty array and nothing changes. Otherwise the current
    /// sequence is dropped and the chosen full path is test-loaded with an empty data path. Only a
    /// successful load is passed to GameManager; a failure shows ErrorFile.
    /// </summary>
    public void OpenSequence()
    {
        var formats = new SFB.ExtensionFilter[] {
            new SFB.ExtensionFilter( "4d sequence", new[] { "4dv", "4ds" } ),
        };

        var allowmultipleselect = false;
        var paths = SFB.StandaloneFileBrowser.OpenFilePanel( "Open 4D sequence", GameManager.instance.lastDirectory, formats, allowmultipleselect );

        if (paths.Length > 0)
        {
            fdvPlugin4DS.Uninitialize();
            fdvPlugin4DS.SequenceName = paths[0];
            fdvPlugin4DS.SequenceDataPath = "";
            fdvPlugin4DS.SourceType = unity4dv.SOURCE_TYPE.Local;
            fdvPlugin4DS.Initialize(false);
            if (fdvPlugin4DS.IsInitialized)
            {
                GameManager.instance.OpenSequence(paths[0]);
            }
            else
            {
                ErrorFile.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Uninitializes the current sequence first in every case. Live addresses go straight to
    /// GameManager without a test. Others are tried as a network source, and on failure the plugin
    /// is uninitialized again and ErrorURL is shown.
    /// </summary>
    public void proceedURL(InputField inputURL)
    { 
        fdvPlugin4DS.Uninitialize();

        if (sequenceIsLive)
        {
            Debug.Log("Sequence IS Live");
            GameManager.instance.OpenURL(inputURL.text);
            return;
        }

        fdvPlugin4DS.SequenceName = inputURL.text;
        fdvPlugin4DS.SourceType = unity4dv.SOURCE_TYPE.Network;
        fdvPlugin4DS.Initialize(false);
        if (fdvPlugin4DS.IsInitialized)
        {
            GameManager.instance.OpenURL(inputURL.text);
        }
        else
        {
            fdvPlugin4DS.Uninitialize();
            ErrorURL.SetActive(true);    
        }
    }

    public void onURLvaluechange(InputField intext)
    {
        if (intext.text.Length > 0)
        {
            if (intext.text.StartsWith("http"))
            {
                if (intext.text.EndsWith("4ds") || intext.text.EndsWith("4dr"))
                {
                    ProcedURL.gameObject.SetActive(true);

                    if (intext.text.StartsWith("holosys://"))
                    {
                        sequenceIsLive = true;
                    }
                    else
                    {
                        sequenceIsLive = false; 
                    }
                    return;
                }
                
            }
            else if (intext.text.StartsWith("holosys://"))
            {
                ProcedURL.gameObject.SetActive(true);
                sequenceIsLive = true;
                return;
            }
        }
        ProcedURL.gameObject.SetActive(false);
        
    }



    public void resetCameraColor()
    {
        // Expects the first setting in the profile to be ColorGrading; any other type there makes
        // this cast throw.
        _colorGrading = (ColorGrading)Postprocessprofile.settings[0];
        // Sets neutral values: a white filter, zero contrast, and each channel mixer's same-color
        // input at 100.
        _colorGrading.colorFilter.Override(new Color(1, 1, 1));
        _colorGrading.contrast.Override(0);
        _colorGrading.mixerRedOutRedIn.Override(100);
        _colorGrading.mixerGreenOutGreenIn.Override(100);
        _colorGrading.mixerBlueOutBlueIn.Override(100);
    }


    // Track animations

    IEnumerator HideBigOpenButton()
    {
        // Crossfades the big open menu into the small file-load button.
        menuFileLoad.gameObject.SetActive(true);
        panelObstructFileLoad.gameObject.SetActive(true);
        buttonFileLoad.gameObject.SetActive(true);
        menuFileLoad.GetComponent<Animator>().enabled = false;

        // Both children must exist under menuFileLoad with these exact names; otherwise Find
        // returns null and GetComponent throws.
        Image bigImage = menuFileLoad.Find("Image").GetComponent<Image>();
        Text bigText = menuFileLoad.Find("Text").GetComponent<Text>();
        Image smallImage = buttonFileLoad.GetComponent<Image>();
        Color color;
        color = smallImage.color;
        color.a = 0f;
        // Starts transparent so it fades in as the big menu fades out; at each step the two alphas
        // add up to 1.
        smallImage.color = color;

        // Steps of 0.05 give about 20 frames; the small button is set fully opaque afterwards.
        for (float alpha = 1f; alpha > 0; alpha -= 0.05f)
        {
            color = bigImage.color;
            color.a = alpha;
            bigImage.color = color;

            color = bigText.color;
            color.a = alpha;
            bigText.color = color;

            color = smallImage.color;
            color.a = (1 - alpha);
            smallImage.color = color;

            yield return new WaitForSeconds(.005f);
        }
        color = smallImage.color;
        color.a = 1f;
        smallImage.color = color;

        // Hidden only after the fade, so the small button is what remains on screen.
        menuFileLoad.gameObject.SetActive(false);
        panelObstructFileLoad.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the full-screen black image from opaque to clear in steps of 0.05. It then sets alpha
    /// to exactly 0 and deactivates the image, because floating-point stepping can stop just above
    /// zero.
    /// </summary>
    IEnumerator Intro()
    {
        for (float alpha = 1f; alpha > 0; alpha -= 0.05f)
        {
            blank.color = new Color(0, 0, 0, alpha);
            yield return new WaitForSeconds(.00125f);
        }

        blank.color = new Color(0, 0, 0, 0);
        blank.gameObject.SetActive(false);
    }

}
