/*
 * Records the last N mark times in a ring buffer. Oldest is the slot that Mark overwrites next,
 * and it holds DateTime.MinValue until N marks exist. With N = 3 and marks at t1, t2, t3, _index
 * wraps back to 0 and Oldest is t1.
 */
using System;
using System.Collections.Generic;

namespace TalviRa.App.Droid.Services.Bluetooth
{
    class ScanTracker
    {
        readonly DateTime[] _times;
        int _index;


        public ScanTracker(int size) 
            => _times = new DateTime[size];


        public DateTime Oldest
            => _times[_index];


        int Size 
            => _times.Length;


        public void Mark()
        {
            _times[_index] = DateTime.Now;
            _index = (_index + 1) % Size;
        }


        public override string ToString()
        {
            var slots = new List<DateTime>();

            for (var i = 0; i < Size; i++)
            {
                slots.Add(_times[(_index + i) % Size]);
            }
            return String.Join(", ", slots);
        }
    }
}
