/*
 * Keeps one persistent instance that records which 4DS sequence to play, either a local file or a
 * URL, and then loads the Player4DS scene. On start it opens the first command-line argument
 * ending in .4ds. It remembers the last browsed folder in PlayerPrefs under sequencepath,
 * defaulting to My Documents.
 */
using System.IO;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public bool firstScene = true;
    public static GameManager instance;

    public string sequenceName;
    public string sequencePath;
    public bool fromnetwork;
    public string sequenceLabel;
    public string lastDirectory;
    public bool sequenceIsLive;

    /// <summary>
    /// Returns the first command-line argument ending in .4ds, or an empty string when none does;
    /// Start treats an empty string as no file.
    /// </summary>
    string GetArg()
    {
        string[] args = System.Environment.GetCommandLineArgs();
        foreach (string arg in args)
        {
            if (arg.EndsWith(".4ds"))
            {
                return arg;
            }
        }
        return "";
    }

    void Awake()
    {
        // The first instance becomes the shared one. Any later copy destroys its own GameObject,
        // so only one survives scene loads.
        if (instance == null)
        {
            instance = this;
            lastDirectory = PlayerPrefs.GetString("sequencepath", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        var arg = GetArg();
        if (arg != "")
        {
            OpenSequence(arg);
        }
    }

    /// <summary>
    /// Stores the URL in sequenceName with fromnetwork raised and loads the scene without any
    /// check, so the result is always true.
    /// </summary>
    public bool OpenURL(string URL)
    {
        sequenceName = URL;
        fromnetwork = true;
        SceneManager.LoadScene("Player4DS");

        return true;
    }

    /// <summary>
    /// Returns false without loading for an empty path, a missing file or a missing folder. The
    /// name and path are cleared in the last two cases.
    /// </summary>
    public bool OpenSequence(string path)
    {
        fromnetwork = false;
        if (path.Length <= 0)
            return false;
        FileInfo fileInfo = new FileInfo(path);

        if (!fileInfo.Exists)
        {
            Debug.LogError("Selected file does not exist");
            sequenceName = null;
            sequencePath = null;
            return false;
        }
        else
        {
            DirectoryInfo seqSourcePath = fileInfo.Directory;
            if (seqSourcePath.Exists)
            {
                // For a file ending in 4dv, the folder holding it is the sequence:
                // clips/dance/info.4dv gives the name dance, the path of clips, and the file's
                // text as the label.
                if (path.EndsWith("4dv"))
                {
                    sequenceName = seqSourcePath.Name;
                    sequencePath = seqSourcePath.Parent.FullName;
                    sequenceLabel = File.ReadAllText(path);
                    if (seqSourcePath.Parent.Exists) lastDirectory = seqSourcePath.Parent.FullName;
                }
                else
                {
                    sequenceName = fileInfo.Name;
                    sequencePath = seqSourcePath.FullName + "/";
                    sequenceLabel = fileInfo.Name;
                    if (seqSourcePath.Exists)
                        lastDirectory = seqSourcePath.FullName;
                }
                PlayerPrefs.SetString("sequencepath", lastDirectory);
            }
            else
            {
                sequenceName = null;
                sequencePath = null;
                return false;
            }
        }
        SceneManager.LoadScene("Player4DS");
        return true;
    }
}
