// Stand-ins for small outside packages that the scripts in src/ use: FlexibleColorPicker,
// ProgressBar, and the namespaces DG.Tweening and Ookii.Dialogs. None of it is their code; each
// part holds only what the scripts read and write, and nothing is drawn.
using UnityEngine;

/// <summary>The colour picker: only the chosen colour, which the scripts read and set.</summary>
public class FlexibleColorPicker : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

namespace ProgressBar
{
    /// <summary>The progress bar: only its value, a percentage.</summary>
    public class ProgressBarBehaviour : MonoBehaviour
    {
        public float Value { get; set; }
    }
}

namespace DG.Tweening
{
    /// <summary>The scripts name this namespace and use none of its types.</summary>
    internal static class Empty { }
}

namespace Ookii.Dialogs
{
    /// <summary>The scripts name this namespace and use none of its types.</summary>
    internal static class Empty { }
}
