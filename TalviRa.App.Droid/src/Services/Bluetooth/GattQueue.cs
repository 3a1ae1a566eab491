/*
 * Runs queued GATT commands one at a time, with a 100 ms pause between them. Each command gets its
 * own TaskCompletionSource, and the supplied action must complete it when the operation finishes;
 * the queue waits on that task before it starts the next command. Reset drops pending commands and
 * cancels the one in progress.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;

using TalviRa;


namespace TalviRa.App.Droid.Services.Bluetooth
{
    class GattQueue
    {
        const int DelayBetweenCommandsMs = 100;

        readonly ILogger _logger = MainApp.Resolve<ILogger>();
        readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        readonly ConcurrentQueue<Func<Task>> _commands = new ConcurrentQueue<Func<Task>>();
        TaskCompletionSource<Unit> _source;


        public void Enqueue(Action<TaskCompletionSource<Unit>> action)
        {
            _commands.Enqueue(() =>
            {
                _source = new TaskCompletionSource<Unit>();

                action(_source);
                return _source.Task;
            });

            this.Run();
        }


        public void Reset()
        {
            _commands.Clear();

            if (_source != null && !_source.Task.IsCompleted)
            {
                _source.TrySetCanceled();
                _source = null;
            }
        }


        async void Run()
        {
            // A zero timeout makes this a try-lock. If a loop is already draining the queue, this
            // call returns at once and that loop picks up the new command.
            if (!await _semaphore.WaitAsync(0)) return;

            while (_commands.TryDequeue(out var command))
            {
                // A cancelled command, for example after Reset, is skipped silently. Other
                // failures are reported and the loop goes on.
                try
                {
                    await command();
                    _source = null;
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    _logger?.Report(ex);
                }

                await Task.Delay(DelayBetweenCommandsMs);
            }

            _semaphore.Release();
            // A command enqueued after the last dequeue found this loop still running; it is run now.
            if (!_commands.IsEmpty)
                this.Run();
        }
    }
}
