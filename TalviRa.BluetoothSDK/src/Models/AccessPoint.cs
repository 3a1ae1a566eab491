/*
 * Value type pairing an access point's name with its RSSI reading, both settable after
 * construction.
 */
namespace TalviRa.BluetoothSDK.Models
{
    public struct AccessPoint
    {
        public AccessPoint(string name, int rssi)
        {
            this.Name = name;
            this.RSSI = rssi;
        }
        public string Name { get; set; }
        public int RSSI { get; set; }
    }
}
