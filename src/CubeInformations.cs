/*
 * Holds a per-object base scale that is hidden from the Inspector.
 */
using UnityEngine;

public class CubeInformations : MonoBehaviour 
{
	[HideInInspector] public Vector3 BaseScale;
}
