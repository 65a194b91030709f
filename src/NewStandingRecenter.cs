/*
 * Turns and moves the VR camera rig so the headset faces along basePosition's forward and stands
 * above it, at start, one real second later and on 'c' or joystick button 7, and records the
 * resulting headset height in a static field.
 */
using System.Collections;
using UnityEngine;

public class NewStandingRecenter : MonoBehaviour
{
    public Camera mainCamera;
    public Transform CameraRig;
    public Transform basePosition;

    public static float CurrentRecenteredHeight;

    void Start()
    {
        Recenter();
        StartCoroutine(_AutoRecenter());
    }

    void Update()
    {
        if (Input.GetKeyDown("c") || Input.GetKeyDown("joystick button 7"))
        {
            Recenter();
        }
    }

    private void Recenter()
    {
        float offsetAngle = Vector2.SignedAngle(new Vector2(mainCamera.transform.forward.x, mainCamera.transform.forward.z), new Vector2(basePosition.transform.forward.x, basePosition.transform.forward.z));

        CameraRig.localEulerAngles = UnityEngine.Vector3.up * (CameraRig.localEulerAngles.y - offsetAngle);

        Vector3 offsetHeight = mainCamera.transform.position - CameraRig.position;
        // Rotation comes first so this offset is measured after it, and the rig floor is pinned to
        // y 0.
        CameraRig.position = new Vector3(basePosition.position.x - offsetHeight.x, 0, basePosition.position.z - offsetHeight.z);

        CurrentRecenteredHeight = mainCamera.transform.position.y;
    }

    private IEnumerator _AutoRecenter()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        Recenter();
    }
}
