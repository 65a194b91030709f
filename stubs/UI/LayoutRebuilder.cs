// Stand-in for the engine's UI module (UnityEngine.UI): LayoutRebuilder. There is no layout to
// compute here, so a forced rebuild is recorded for the host to see: how many were asked
// (RebuildCount) and of which RectTransform the last one was (LastRebuilt).
using System;

namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static int RebuildCount { get; private set; }
        public static RectTransform LastRebuilt { get; private set; }

        // A missing or destroyed root fails as in the engine.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) throw new NullReferenceException("LayoutRebuilder.ForceRebuildLayoutImmediate: the layout root is null or destroyed");
            RebuildCount++;
            LastRebuilt = layoutRoot;
        }
    }
}
