/*
 * Converts Android Bluetooth values into Shiny's types: adapter states to access states, profile
 * states to connection states, GATT status codes to readable text and Java UUIDs to .NET Guids.
 */
using Android.Bluetooth;
using Java.Util;
using System;

namespace TalviRa.App.Droid
{
    static class AndroidBluetoothExtensions
    {
        /// <summary>
        /// Disconnecting and Disconnected also count as Disabled, not only Off. Any state not
        /// listed, such as TurningOn or Connecting, maps to Unknown.
        /// </summary>
        public static Shiny.AccessState FromNative(this State state) => state switch
        {
            State.Off => Shiny.AccessState.Disabled,
            State.TurningOff => Shiny.AccessState.Disabled,
            State.Disconnecting => Shiny.AccessState.Disabled,
            State.Disconnected => Shiny.AccessState.Disabled,
            State.On => Shiny.AccessState.Available,
            State.Connected => Shiny.AccessState.Available,
            _ => Shiny.AccessState.Unknown
        };

        /// <summary>
        /// Any profile state not matched falls back to Disconnected.
        /// </summary>
        public static Shiny.BluetoothLE.ConnectionState FromNative(this ProfileState state) => state switch
        {
            ProfileState.Connected => Shiny.BluetoothLE.ConnectionState.Connected,
            ProfileState.Connecting => Shiny.BluetoothLE.ConnectionState.Connecting,
            ProfileState.Disconnected => Shiny.BluetoothLE.ConnectionState.Disconnected,
            ProfileState.Disconnecting => Shiny.BluetoothLE.ConnectionState.Disconnecting,
            _ => Shiny.BluetoothLE.ConnectionState.Disconnected
        };

        /// <summary>
        /// Matches on the numeric code, so codes without a named enum member can still get text.
        /// Unmatched codes fall back to the enum's own ToString.
        /// </summary>
        public static string GetDescription(this GattStatus status) => (int)status switch
        {
            8 => "Device went out of range",
            19 => "Disconnected by peripheral",
            22 => "Issue with bond",
            62 => "Device not found",
            133 => "Device not found",
            _ => status.ToString()
        };

        /// <summary>
        /// A null UUID yields a new random Guid, so two null inputs give different values.
        /// Otherwise the UUID's string form is parsed.
        /// </summary>
        public static Guid ToGuid(this UUID uuid) => uuid != null ? Guid.Parse(uuid.ToString()) : Guid.NewGuid();
    }
}
