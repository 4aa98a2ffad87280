using UnityEngine;

/// <summary>
/// Held by PlayerManager as defaultFileBrowser; no member is called, the dialog is SFB's.
/// </summary>
public class FileBrowser : MonoBehaviour
{
}
