/// <summary>
/// Names four screens: guide, scanning, upload and registration; View and End have no member here.
/// </summary>
public enum ActiveScreen
{
    Guide, Scan, Upload, Registration
}
