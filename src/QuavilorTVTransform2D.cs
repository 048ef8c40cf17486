/*
 * Turns the three gesture events on its own object into moves of its own transform: a pan adds the
 * world delta to position, a pinch multiplies local scale, and a twist turns the rotation about
 * the gesture's world axis. Subscriptions follow OnEnable and OnDisable, so a disabled component
 * stops reacting.
 */
using System;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;

/// <summary>
/// On the touch proxy beside the gestures: applies each gesture change to this transform, and
/// TouchHandler copies the result to the TV.
/// </summary>
public class QuavilorTVTransform2D : MonoBehaviour
{
    /// <summary>
    /// When false, pans are ignored while scale and rotation still apply.
    /// </summary>
    public bool EnableSpanning = true;

    void OnEnable()
    {
        GetComponent<SimplePanGesture>().Panned += OnPanned;
        GetComponent<ScaleGesture>().Scaled += OnScaled;
        GetComponent<RotateGesture>().Rotated += OnRotated;
    }

    void OnDisable()
    {
        GetComponent<SimplePanGesture>().Panned -= OnPanned;
        GetComponent<ScaleGesture>().Scaled -= OnScaled;
        GetComponent<RotateGesture>().Rotated -= OnRotated;
    }

    void OnPanned(object sender, EventArgs e)
    {
        if (EnableSpanning)
        {
            // Adds in world space, so the move does not depend on the parent's rotation or scale.
            transform.position += ((SimplePanGesture)sender).WorldDeltaPosition;
        }
    }

    void OnScaled(object sender, EventArgs e)
    {
        // A factor: fingers going from 100 to 150 pixels apart give 1.5, growing every axis by
        // half.
        transform.localScale *= ((ScaleGesture)sender).LocalDeltaScale;
    }

    void OnRotated(object sender, EventArgs e)
    {
        RotateGesture gesture = (RotateGesture)sender;
        // Multiplying on the left applies the turn in world space, so the axis is not carried
        // round by the object's current rotation.
        transform.rotation = Quaternion.AngleAxis(gesture.DeltaRotation, gesture.WorldRotationAxis) * transform.rotation;
    }
}
