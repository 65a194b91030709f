// Stand-in for the engine's UI module (UnityEngine.UI): LayoutRebuilder. There is no layout to
// compute here, so a forced rebuild only checks its root.
using System;

namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        // A missing or destroyed root fails as in the engine.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) throw new NullReferenceException("LayoutRebuilder.ForceRebuildLayoutImmediate: the layout root is null or destroyed");
        }
    }
}
