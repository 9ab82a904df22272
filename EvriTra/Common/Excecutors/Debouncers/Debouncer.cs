using System;
using System.Threading;
using System.Threading.Tasks;

namespace EvriTra.Common.Excecutors.Debouncers
{
    /// <summary>
    /// Runs an action once calls have stopped for the given time: each call cancels the one
    /// still waiting. The action (then the follow-up) runs on the caller's synchronization
    /// context when it has one, e.g. the window's thread.
    /// </summary>
    public class Debouncer
    {
        private readonly int _milliseconds;
        private CancellationTokenSource _cancellation;

        public Debouncer(int milliseconds)
        {
            _milliseconds = milliseconds;
        }

        public void Debounce(Action action, Action then = null)
        {
            _cancellation?.Cancel();
            var cancellation = _cancellation = new CancellationTokenSource();
            var context = SynchronizationContext.Current;

            Task.Delay(_milliseconds, cancellation.Token).ContinueWith(delay =>
            {
                if (delay.IsCanceled)
                {
                    return;
                }

                void Run()
                {
                    action();
                    then?.Invoke();
                }

                if (context != null)
                {
                    context.Post(_ => Run(), null);
                }
                else
                {
                    Run();
                }
            }, TaskScheduler.Default);
        }
    }
}
