/*
 * Value type for one device advertisement: company id, 6-byte manufacturer id, flag bits, state
 * and device type. It is read from a manufacturer data block or built from an id string. Equality
 * compares the id bytes, not the array reference, and ToString and PrettyFlags render it for logs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TalviRa.BluetoothSDK.Enumerations;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK.Models
{
	public struct AdvertisementData : IEquatable<AdvertisementData>
	{
		/// <summary>
		/// Built from an id string alone, it has no flags, state 0 and an unknown device type.
		/// </summary>
		public AdvertisementData(ushort companyIdentifier, string manufacturerId)
		{
			CompanyIdentifier = companyIdentifier;
			ManufacturerId = manufacturerId.ToBytes();
			Flag = AdvertisementFlag.NoFlag;
			State = 0;
			DeviceType = FridayDeviceType.Unknown;
		}
        /// <summary>
        /// Reads the bytes after the company id: manufacturer id (6 bytes), flags (1), state
        /// (ushort, little-endian) and device type (1).
        /// </summary>
        public AdvertisementData(ushort companyIdentifier, byte[] data)
        {
            // The payload needs at least 10 bytes (indices 0 to 9); a shorter array makes the
            // index access or BitConverter throw.
            CompanyIdentifier = companyIdentifier;
            ManufacturerId = data.SubArray(0, 6);
            Flag = (AdvertisementFlag)data[6];
            State = BitConverter.ToUInt16(data, 7);
            DeviceType = (FridayDeviceType)data[9];
        }
        /// <summary>
        /// Takes the company id and payload from the platform advertisement's manufacturer data.
        /// </summary>
        public AdvertisementData(IAdvertisementData advertisementData) : this(advertisementData.ManufacturerData.CompanyId, advertisementData.ManufacturerData.Data) {}

		public ushort CompanyIdentifier { get; }
		public ushort State { get; }
		public AdvertisementFlag Flag { get; }
		public byte[] ManufacturerId { get; }
		public FridayDeviceType DeviceType { get; }
        const int LockBluetoothCompanyID = 1050;

		public override string ToString()
		{
			// Advertisements with the lock company id are labelled with their device type; any
			// other shows the bare company number.
			var adIdentifier = CompanyIdentifier == LockBluetoothCompanyID
							? $"Brightdoor lock {DeviceType}"
							: CompanyIdentifier.ToString(CultureInfo.InvariantCulture);

			return adIdentifier + $" \t{ManufacturerId.Hex()} Flags: {PrettyFlags()} State: {State}";
		}

		public string PrettyFlags()
		{
			var activeFlags = new List<AdvertisementFlag>();

			foreach(var flags in (AdvertisementFlag[])Enum.GetValues(typeof(AdvertisementFlag)))
			{
				// NoFlag has no bits set, so HasFlag always reports it, and it is left out
				// explicitly. A Flag with two named bits set renders as "[A | B]".
				if (HasFlag(flags) && flags != AdvertisementFlag.NoFlag)
				{
					activeFlags.Add(flags);
				}
			}

			return $"[{string.Join(" | ", activeFlags)}]";
		}

		/// <summary>
		/// DeviceType is not compared, so two advertisements that differ only in device type are
		/// equal.
		/// </summary>
		public bool Equals(AdvertisementData other)
			=> CompanyIdentifier == other.CompanyIdentifier 
			&& ManufacturerId.SequenceEqual(other.ManufacturerId) 
			&& Flag == other.Flag 
			&& State == other.State;
		public bool EqualsFlags(AdvertisementData other) => Flag == other.Flag;

		/// <summary>
		/// True only when every bit of flag is set in Flag.
		/// </summary>
		public bool HasFlag(AdvertisementFlag flag) => (Flag & flag) == flag;

		public override bool Equals(object obj)
		{
			if (obj is AdvertisementData other)
			{
				return Equals(other);
			}
			return false;
		}
		public override int GetHashCode()
		{
			// The manufacturer id array is left out because its reference hash would differ
			// between equal values; values that are equal still hash alike.
			return HashCode.Combine(CompanyIdentifier, Flag, State);
		}

		public static bool operator ==(AdvertisementData left, AdvertisementData right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(AdvertisementData left, AdvertisementData right)
		{
			return !(left == right);
		}
	}
}
