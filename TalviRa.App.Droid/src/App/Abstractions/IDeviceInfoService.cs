using TalviRa.Api.Client.Contracts;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Identifies the phone to the server.
    /// </summary>
    public interface IDeviceInfoService
    {
        string GetDeviceId();
        DeviceType GetDeviceType();
    }
}
