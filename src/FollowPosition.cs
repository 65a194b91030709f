using UnityEngine;

/// <summary>
/// Force la position de l'objet qui suit dans la direction de la direction par rapport à l'objet de référence.
/// </summary>
[ExecuteInEditMode()]
public class FollowPosition : MonoBehaviour
{
    /// <summary>
    /// Direction dans laquelle placer l'objet qui suit.
    /// </summary>
    public Vector3 director = Vector3.one;

    /// <summary>
    /// Objet à suivre
    /// </summary>
    public Transform target;

    /// <summary>
    /// Distance à laquelle placer l'objet qui suit de l'objet de référence.
    /// </summary>
    public float distance = 1.0f;

    // Update is called once per frame
    void Update()
    {
        // Without the data singleton, the inspector distance is kept as is.
        if (NewReflexVRData.instance)
        {
            // Distance is 1.5 plus the distance at which a 60 degree vertical view spans
            // VerticalHeight, plus DistanceToBalloons, minus 0.6; for height 2 and
            // DistanceToBalloons 0.6 this is 1.5 + 1.732 = 3.232.
            distance = 1.5f + NewReflexVRData.instance.VerticalHeight / (2 * Mathf.Tan(30.0f * Mathf.PI / 180.0f)) + NewReflexVRData.instance.DistanceToBalloons - 0.6f;
        }
        // director is normalized, so only its direction counts and distance alone sets the offset.
        this.transform.position = target.position + director.normalized * distance;
    }
}
