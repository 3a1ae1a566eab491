/*
 * Compares byte arrays by content, so arrays with equal bytes count as the same key in
 * dictionaries and sets.
 */
using System.Collections.Generic;

namespace TalviRa.BluetoothSDK.Extensions
{
    public class ByteArrayComparer : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }

            for (var i = 0; i < a.Length; ++i)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }

        public int GetHashCode(byte[] a)
        {
            unchecked
            {
                uint hash = 0;
                for (int i = 0; i < a.Length; i++)
                    hash = ((hash << 23) | (hash >> 9)) ^ a[i];

                return (int)hash;
            }
        }
    }
}
