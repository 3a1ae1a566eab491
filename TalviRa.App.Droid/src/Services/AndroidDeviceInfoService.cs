/*
 * Identifies this device to the shared app code: the device ID is the Android ID read from secure
 * settings, and the device type is always Android.
 */
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Runtime;
using DeviceType = TalviRa.Api.Client.Contracts.DeviceType;

namespace TalviRa.App.Droid.Services
{
    public class AndroidDeviceInfoService : Abstractions.IDeviceInfoService
    {
        public string GetDeviceId()
        {
            return Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }

        public DeviceType GetDeviceType()
        {
            return DeviceType.Android;
        }
    }
}
