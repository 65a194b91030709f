using UnityEngine;

/// <summary>
/// Placeholder component. Recenter and Update do nothing.
/// </summary>
public class CameraReplace : MonoBehaviour {

    private float time = 0;

    /// <summary>
    /// Mise à jour au démarrage.
    /// </summary>
    void Start() {
       // The time field is only ever reset to zero.
       time = 0;
    }

    /// <summary>
    /// Mise à jour de chaque update.
    /// </summary>
    void Update () {

    }

    public void Recenter()
    {

    }
}
