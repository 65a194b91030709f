using System.Collections.Generic;
using UnityEngine;

namespace LorreNix.TrackerManager
{
    /// <summary>
    /// Body trackers (knees, ankles...) present in the scene. A tracker is an object tagged
    /// "Tracker"; it counts only while active, as the runtime shows it only while the device is on
    /// (GameObject.FindGameObjectsWithTag sees active objects only).
    /// </summary>
    public static class TrackersManager
    {
        private const string TrackerTag = "Tracker";

        /// <summary>
        /// The trackers active in the scene now (asked again on every call).
        /// </summary>
        public static List<GameObject> GetActiveTrackers()
        {
            return new List<GameObject>(GameObject.FindGameObjectsWithTag(TrackerTag));
        }
    }
}
