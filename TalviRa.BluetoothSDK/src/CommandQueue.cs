using TalviRa.BluetoothSDK.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// Kept sorted by ascending priority, so the next command to run is the last element.
    /// </summary>
    public class CommandQueue : ICommandQueue, IEnumerable<IBluetoothCommand>
    {
        readonly object _insertLock = new object();
        readonly List<IBluetoothCommand> _commands = new List<IBluetoothCommand>();

        public CommandQueue(IBluetoothDevice device)
        {
            Device = device;
        }

        public IBluetoothDevice Device { get; private set; }
        public bool HasCommands => _commands.Count != 0;

        public event EventHandler<CommandEnqueuedEventArgs> CommandEnqueued;
        
        public IBluetoothCommand Peek()
        {
            lock (_insertLock)
            {
                if(!HasCommands) 
                { 
                    return null; 
                }
            
                // The last element has the highest priority and, among equals, was inserted earliest.
                return _commands[_commands.Count - 1];
            }
        }

        // Every read and change of the list takes the insert lock, because commands are queued,
        // removed and listed from different threads.
        public void Clear() { lock (_insertLock) _commands.Clear(); }
        public void Remove(IBluetoothCommand command) { lock (_insertLock) _commands.Remove(command); }
        /// <summary>
        /// Drops the command Peek would return.
        /// </summary>
        public void Complete()
        {
            lock (_insertLock)
            {
                if (_commands.Count > 0)
                {
                    _commands.RemoveAt(_commands.Count - 1);
                }
            }
        }

        public void Insert(IBluetoothCommand command, CommandPriority priority = CommandPriority.Low)
        {
            command.Priority = priority;
            
            // Insert it in priority order
            lock (_insertLock)
            {
                var index = 0;
                // Stops at the first command with equal or higher priority. The new command goes
                // before its equals and runs after them, giving FIFO order within a priority.
                for (; index < _commands.Count && _commands[index].Priority < priority; index++)
                {
                }

                // If the priority was marked 'First', automatically give it a higher priority
                // This will prevent interleaved commands from being sent between First priority ones
                if (command.Priority == CommandPriority.First)
                {
                    // The slot was chosen with the requested priority. Only the stored value
                    // becomes High, so later inserts compare against High.
                    command.Priority = CommandPriority.High;
                }

                _commands.Insert(index, command);
            }

            // Raised outside the lock, because handlers may call back into the queue.
            CommandEnqueued?.Invoke(this, new CommandEnqueuedEventArgs(Device));
        }

        /// <summary>
        /// Reversed to list commands in run order, next first.
        /// </summary>
        public override string ToString() => "[" + string.Join(", ", this.Select(c => c.GetType().Name).Reverse()) + "]";

        /// <summary>
        /// Enumerates a copy in storage order, lowest priority first.
        /// </summary>
        public IEnumerator<IBluetoothCommand> GetEnumerator()
        {
            lock (_insertLock)
            {
                return _commands.ToList().GetEnumerator();
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
