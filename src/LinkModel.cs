/*
 * Each frame, moves the avatar's knee and ankle transforms onto the matching tracked transforms,
 * then turns lookRightGenou toward the right avatar ankle.
 */
using UnityEngine;

public class LinkModel : MonoBehaviour
{

    public Transform leftGenouAvatar;
    public Transform rightGenouAvatar;

    public Transform leftChevilleAvatar;
    public Transform rightChevilleAvatar;

    public Transform realLeftGenou;
    public Transform realRightGenou;

    public Transform realChevilleLeft;
    public Transform realChevilleRight;

    public Transform lookRightGenou;

    private void Update()
    {
        leftGenouAvatar.position = realLeftGenou.position;
        rightGenouAvatar.position = realRightGenou.position;

        leftChevilleAvatar.position = realChevilleLeft.position;
        rightChevilleAvatar.position = realChevilleRight.position;

        // This runs after the right ankle has been moved, so the look-at uses this frame's
        // position and not the previous one.
        lookRightGenou.LookAt(rightChevilleAvatar);
    }
}
