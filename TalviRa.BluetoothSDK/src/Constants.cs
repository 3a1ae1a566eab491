using System;

namespace TalviRa.BluetoothSDK
{
    public static class Constants
    {
        public static class UUID
        {
            /// <summary>
            /// Descriptor 0x2902; writing it turns notifications of its characteristic on.
            /// </summary>
            public static readonly Guid ClientCharacteristicConfigurationDescriptor = Guid.Parse("00002902-0000-1000-8000-00805f9b34fb");
        }
    }
}
