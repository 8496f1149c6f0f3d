/*
 * Forwards named events and their parameters to Firebase Analytics through one instance, which
 * Awake publishes as Instance. AddLog drops an event that is null or has no name.
 */
using UnityEngine;
using Firebase.Analytics;

namespace Pet
{
    /// <summary>
    /// Sends the game's analytics events to Firebase Analytics.
    /// </summary>
    public class Analytics : MonoBehaviour
    {
        public static Analytics Instance;

        void Awake()
        {
            Instance = this;
        }

        public void AddLog(AnalitycsEvent analitycsEvent)
        {
            if (analitycsEvent == null || string.IsNullOrEmpty(analitycsEvent.name))
            {
                return;
            }
            FirebaseAnalytics.LogEvent(analitycsEvent.name, analitycsEvent.parameters.ToArray());
        }
    }
}
