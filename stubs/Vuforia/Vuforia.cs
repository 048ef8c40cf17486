// Stand-in for the Vuforia (QCAR) AR device: no camera and no tracker; the host sets a target's
// status, and the registered handlers hear of each change.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
  void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
  public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

  readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
  Status status = Status.UNKNOWN;

  public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

  /// <summary>Host side: the tracker's new status for this target.</summary>
  public void SetStatus(Status newStatus)
  {
    Status previous = status;
    status = newStatus;
    foreach (var handler in handlers.ToArray()) handler.OnTrackableStateChanged(previous, newStatus);
  }
}

public class QCARBehaviour : MonoBehaviour { }
