namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Reads the current, secure and unsecure angles.
    /// </summary>
    public interface IReadCalibrationCmd : IObservableBleCmd<(int angle, int secureAngle, int unsecureAngle)>
    {
    }
}
