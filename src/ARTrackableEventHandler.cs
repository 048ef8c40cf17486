/*
 * Turns tracking status changes of a TrackableBehaviour on the same GameObject into two C# events.
 * Start registers this handler with that component. After that, OnTrackableStateChanged sorts each
 * new status into found or lost and raises the matching event with EventArgs.Empty.
 */
using UnityEngine;
using System;

public class ARTrackableEventHandler : MonoBehaviour,
									   ITrackableEventHandler {
	
	private TrackableBehaviour mTrackableBehaviour;

	public event EventHandler<EventArgs> TrackingFound;
	public event EventHandler<EventArgs> TrackingLost;
	
	#region UNTIY_MONOBEHAVIOUR_METHODS
	
	public void Start() {
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// Without a TrackableBehaviour the handler is never registered, so neither event fires.
		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}
	
	#endregion // UNTIY_MONOBEHAVIOUR_METHODS
	
	#region PUBLIC_METHODS
	
	/// <summary>
	///   Implementation of the ITrackableEventHandler function called when the
	///   tracking state changes.
	/// </summary>
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,
	                                    TrackableBehaviour.Status newStatus) {
		// Any other status, including ones not listed here, counts as lost.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
				newStatus == TrackableBehaviour.Status.TRACKED ||
				newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
			OnTracked();
		} else {
			OnLost();
		}
	}
	
	#endregion // PUBLIC_METHODS
	
	
	
	#region PRIVATE_METHODS
	
	private void OnTracked() {
		if (TrackingFound != null)
			TrackingFound (this, EventArgs.Empty);
	}
	
	
	private void OnLost() {
		if(TrackingLost != null)
			TrackingLost(this, EventArgs.Empty);
	}
	
	#endregion // PRIVATE_METHODS
}
