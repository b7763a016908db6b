/*
 * Keeps one persistent instance that forwards named events to an AnalyticsTracker on the same
 * object.
 */
using UnityEngine;
using UnityEngine.Analytics;

[DisallowMultipleComponent]
public class UnityAnalyticsController : MonoBehaviour
{
  public static UnityAnalyticsController Instance;
  AnalyticsTracker _analyticsTracker;

  void Awake()
  {
    if (Instance == null)
    {
      Instance = this;
      DontDestroyOnLoad(this);
    }
    else if (this != Instance)
    {
      Destroy(gameObject);
      return;
    }
    _analyticsTracker = GetComponent<AnalyticsTracker>();
  }

  void Start()
  {
  }

  public void TriggerEvent(string eventName)
  {
    // The name is stored on the tracker before firing, so each call sends the name it was given.
    _analyticsTracker.eventName = eventName;
    _analyticsTracker.TriggerEvent();
  }
}
