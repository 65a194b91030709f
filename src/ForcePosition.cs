using UnityEngine;

/// <summary>
/// Reapplies fixed local position, rotation and scale every frame, overriding any other change to
/// this transform.
/// </summary>
public class ForcePosition : MonoBehaviour
{
    /// <summary>
    /// Position locale pour l'objet.
    /// </summary>
    public Vector3 localPosition;

    /// <summary>
    /// Angles locaux pour l'objet.
    /// </summary>
    public Vector3 localEulerAngles;

    /// <summary>
    /// Echelle locale pour l'objet.
    /// </summary>
    public Vector3 localScale = Vector3.one;

    void Update()
    {
        transform.localPosition = this.localPosition;
        transform.localEulerAngles = this.localEulerAngles;
        transform.localScale = this.localScale;
    }
}
