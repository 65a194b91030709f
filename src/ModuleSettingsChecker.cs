using UnityEngine;

/// <summary>
/// Scene controls that choose a module variant: the toggles under panels[0] and the Dropdown of
/// dropdowns[0] (read by CommunicationManagerHandler to suffix SelectedModule).
/// </summary>
public class ModuleSettingsChecker : MonoBehaviour
{
    // Prefab (empty, not null, as the engine leaves an unset array)
    public GameObject[] panels = new GameObject[0];
    public GameObject[] dropdowns = new GameObject[0];
}
