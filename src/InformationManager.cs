using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using unity4dv;

public class InformationManager : MonoBehaviour {
	public GameObject pane;
    public Plugin4DS Plugin;
    public Text Texturesize;
    public Text Textureencoding;
    public Text Vertexcount;
    public Text Trianglecount;
    public Text Filesize;
    public Text Framerate;
    public Text Framecount;
    public Text SequenceLength;
    public Text Bitrate_F;
    public Text Bitrate_S;

    public Text L_HTTPdownload;
    public Text HTTPdownload;
    public Text Version;
    bool _toggleflag = true;

    
    
    
    /// <summary>
    /// The flag starts true, so the first call shows the pane and clears the flag. Update treats a
    /// false flag as "panel visible".
    /// </summary>
    public void Toggleactivate()
	{
		pane.SetActive(_toggleflag);
		_toggleflag = !_toggleflag;
	}
	

	// Use this for initialization
	void Start () {
        if (Plugin.SourceType == SOURCE_TYPE.Network)
        {
            if (GameManager.instance.sequenceName != null && GameManager.instance.sequenceName != "" && GameManager.instance.sequenceName.StartsWith("holosys://"))
            {
                L_HTTPdownload.gameObject.SetActive(false);
                HTTPdownload.gameObject.SetActive(false);
            }
        }
        else
        {
            L_HTTPdownload.gameObject.SetActive(false);
            HTTPdownload.gameObject.SetActive(false);
        }

    }

    internal bool enable = false;
	// Update is called once per frame
	void Update () {

        float seconds = 0; float minutes = 0; float hours = 0;
        // This splits the duration into parts. For example, 900 frames at 30 FPS gives 30 s, or
        // 0.00833 h. The fraction times 60 is 0.5 min, so minutes is 0, and 0.5 × 60 gives 30 s.
        hours = Plugin.SequenceNbOfFrames / Plugin.Framerate/60/60;
        float remainder = hours - (Mathf.Floor(hours));
        float minutesandseconds = remainder * 60;
        minutes = Mathf.Floor(minutesandseconds);
        float secondsandfractions = (minutesandseconds - minutes) * 60;
        seconds = Mathf.Floor(secondsandfractions);

        float miliseconds = Mathf.Floor((secondsandfractions - seconds) * 1000);

        if (enable || _toggleflag == false) {
            Version.text = Application.version;
            Texturesize.text = Plugin.TextureSize.ToString() + "px";
            Textureencoding.text = Plugin.TextureEncoding.ToString();
            Vertexcount.text = Plugin.NbVertices.ToString();
            Trianglecount.text = Plugin.NbTriangles.ToString();
            Framecount.text = Plugin.SequenceNbOfFrames.ToString() + " frames";
            SequenceLength.text = Mathf.Floor(hours).ToString() + "h " + minutes.ToString() + "m " + seconds.ToString() + "s " + miliseconds.ToString() + "ms";

            Framerate.text = (Math.Round(Plugin.Framerate, 2)).ToString() + " FPS";

            try
            {
                // If the size string cannot be parsed, this throws before Filesize is assigned, so
                // that label keeps its previous text.
                Filesize.text = (Math.Round((double)(float.Parse(getFilesizestring()) / 1000000), 0)).ToString() + " MByte";
                // This converts the file size to megabytes per frame. For example, 300,000,000
                // bytes over 900 frames is 0.33 MB per frame, and times 30 FPS that is 10 MB/s.
                float MB_F = float.Parse(getFilesizestring()) / (Plugin.SequenceNbOfFrames) / 1000000;
                Bitrate_F.text = (Math.Round(MB_F, 2)).ToString() + " MByte / f";
                Bitrate_S.text = (Math.Round(MB_F * Plugin.Framerate, 2)).ToString() + " MByte / s";
            }
            catch
            {
                Bitrate_F.text = "unavailable";
                Bitrate_S.text = "unavailable";
            }
        }
        
    }
    private string getFilesizestring()
    {
        try
        {
            FileInfo fI = new FileInfo(GameManager.instance.sequencePath + '/' +GameManager.instance.sequenceName);
            long length = fI.Length;
            // The "n2" format adds group separators and two decimals, which float.Parse accepts in
            // the same culture.
            return length.ToString("n2");
        }
        catch
        {
            // This text makes float.Parse throw in Update, so both bitrate labels show
            // "unavailable".
            return "not compatible";
        }
    }
}
