using System.Collections.Generic;
using UnityEngine;

namespace LorreNix.TrackerManager
{
    /// <summary>
    /// Body trackers (knees, ankles...) present in the scene. A tracker is an object tagged
    /// "Tracker"; it counts only while active, as the runtime shows it only while the device is on.
    /// </summary>
    public static class TrackersManager
    {
        private const string TrackerTag = "Tracker";

        /// <summary>
        /// The trackers active in the scene now (asked again on every call).
        /// </summary>
        public static List<GameObject> GetActiveTrackers()
        {
            List<GameObject> trackers = new List<GameObject>();
            foreach (GameObject tracker in GameObject.FindGameObjectsWithTag(TrackerTag))
            {
                if (tracker != null && tracker.activeInHierarchy)
                {
                    trackers.Add(tracker);
                }
            }
            return trackers;
        }
    }
}
