/*
 * Exposes an Android scan result as advertisement data. Only manufacturer data is supported; every
 * other member throws NotImplementedException when read.
 */
using System;
using Android.Bluetooth.LE;
using Shiny.BluetoothLE;

namespace TalviRa.App.Droid.Services.Bluetooth
{
    class AndroidAdvertisementData : IAdvertisementData
    {
        private readonly Lazy<ManufacturerData> _manufacturerData;

        public AndroidAdvertisementData(Android.Bluetooth.LE.ScanResult scanResult)
        {
            // Parsing happens on the first read and the result is cached, so results whose
            // manufacturer data is never read are not parsed.
            _manufacturerData = new Lazy<ManufacturerData>(() =>
            {
                var record = scanResult.ScanRecord;

                // Returns null when the advertisement carries no manufacturer data (an empty array
                // or none).
                if (record?.ManufacturerSpecificData == null || record.ManufacturerSpecificData.Size() == 0)
                {
                    return null!;
                }

                // Only the first entry is used. Its key, cast to ushort, is the company
                // identifier, and the value is that entry's bytes.
                var key = (ushort) record.ManufacturerSpecificData.KeyAt(0);
                var value = record.GetManufacturerSpecificData(key);

                return new ManufacturerData(key, value);
            });
        }

        public string LocalName => throw new NotImplementedException();

        public bool? IsConnectable => throw new NotImplementedException();

        public AdvertisementServiceData[] ServiceData => throw new NotImplementedException();

        public ManufacturerData ManufacturerData => _manufacturerData.Value;

        public Guid[] ServiceUuids => throw new NotImplementedException();

        public int TxPower => throw new NotImplementedException();
    }
}
