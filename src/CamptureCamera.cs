using UnityEngine;

/// <summary>
/// Only ScanningScreen.EnableCaptureCamera names it, and nothing calls that.
/// </summary>
public class CamptureCamera : MonoBehaviour
{
}
