/*
 * Mutable container for a device's debug readings; nothing here checks the values.
 */
using TalviRa.BluetoothSDK.Enumerations;

namespace TalviRa.BluetoothSDK.Models
{
	public class DuoDebugInfo
	{
		public int Angle { get; set; }
		public int UnsecureAngle { get; set; }
		public int SecureAngle { get; set; }
		public int Battery { get; set; }
		public bool Charging { get; set; }
		public int Operations { get; set; }
		public int Rv { get; set; }
		public int Rf { get; set; }
		public WiFiState WiFiState { get; set; }
		/// <summary>
		/// Version starts as an empty string, not null.
		/// </summary>
		public string Version { get; set; } = string.Empty;

        public DuoDebugInfo()
        {
        }
	}
}
