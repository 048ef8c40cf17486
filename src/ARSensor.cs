using UnityEngine;

/// <summary>
/// On the sensor camera: while sensor detection is enabled, turns the camera by the gyroscope's
/// turn since it was enabled.
/// </summary>
public class ARSensor : MonoBehaviour
{
    private bool isSensorEnabled;
    private Quaternion startRotation;
    private Quaternion startAttitude;

    public void EnableSensorDetection()
    {
        isSensorEnabled = true;
        startRotation = transform.localRotation;
        startAttitude = Input.gyro.attitude;
    }

    public void DisableSensorDetection()
    {
        isSensorEnabled = false;
    }

    void Update()
    {
        if (isSensorEnabled)
        {
            transform.localRotation = startRotation * Quaternion.Inverse(startAttitude) * Input.gyro.attitude;
        }
    }
}
