/*
 * Rebuilds the given parent's layout immediately each time this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshParentLayout : MonoBehaviour
{
    public RectTransform parent;

    private void OnEnable()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(parent);
    }
}
