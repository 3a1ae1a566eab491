/*
 * Fixed-size circular store of the latest integers, with a running sum for a cheap average.
 */
using System;
using System.Linq;

namespace TalviRa.BluetoothSDK.Models
{
    public class RingBuffer
    {
        int[] _items;
        int _currentIndex;
        long _sum;

        public RingBuffer(int size)
        {
            _items = new int[size];
        }

        public int Size => _items.Where(x => x != 0).Count();
        /// <summary>
        /// Zero entries count as empty slots: after Add(5) and Add(7) on size 3, Size is 2 and
        /// Average is 6.
        /// </summary>
        public int Average => Size == 0 ? 0 : (int)_sum / Size;
        /// <summary>
        /// Reads the slot just before _currentIndex, wrapping to the last slot when the index is 0.
        /// </summary>
        public int Latest => _items[(_currentIndex + _items.Length - 1) % _items.Length];

        public void Add(int item)
        {
            // The overwritten value leaves the sum before the new one joins it.
            _sum = _sum - _items[_currentIndex] + item;
            _items[_currentIndex] = item;
            _currentIndex = (_currentIndex + 1) % _items.Length;
        }

        public override string ToString()
        {
            return $"Current: {Latest} " +
                $"Avg: {Average} " +
                $"[{String.Join(", ", _items)}]";
        }
    }
}
