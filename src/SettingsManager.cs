using UnityEngine;

/// <summary>
/// Held by ColorReplacmentManager and PostProcessManager as SettingsMaster; neither calls a member.
/// </summary>
public class SettingsManager : MonoBehaviour
{
}
