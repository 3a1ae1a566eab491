using System;
using System.Collections.Generic;

namespace TalviRa.BluetoothSDK
{

    /// <summary>
    /// Priority queue of commands. Complete finishes the head command so the next one can start.
    /// </summary>
    public interface ICommandQueue : IEnumerable<IBluetoothCommand>
    {
        event EventHandler<CommandEnqueuedEventArgs> CommandEnqueued;

        /// <summary>
        /// Peek returns the command that is currently running or due next.
        /// </summary>
        bool HasCommands { get; }

        IBluetoothCommand Peek();

        /// <summary>
        /// Inserts a command in queue with a certain priority.
        /// </summary>
        /// <param name="command">Concrete instance of a command</param>
        /// <param name="priority">Priority which the command should be inserted in queue</param>
        void Insert(IBluetoothCommand command, CommandPriority priority = CommandPriority.Low);

        /// <summary>
        /// Removes a command from queue
        /// </summary>
        /// <param name="command">Concrete instance of a command</param>
        void Remove(IBluetoothCommand command);

        /// <summary>
        /// Completes current running command execution and starts the next command.
        /// </summary>
        void Complete();

        void Clear();
    }
}
