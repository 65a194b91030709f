/*
 * Holds one CommunicationParameter as a serialized field on a scene object.
 */
using UnityEngine;

public class CommunicationManagerPersistentData : MonoBehaviour
{
    // Prefab
    public CommunicationParameter CopiedParameter;
}
