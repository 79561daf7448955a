using System;
using System.Windows.Threading;

namespace ZaldaRo.Lipika
{
    /// <summary>
    /// Runs an action once a quick run of calls has stopped.
    /// </summary>
    public class DebounceDispatcher
    {
        private DispatcherTimer timer;

        /// <summary>
        /// Each call restarts the wait; the action runs on the caller's dispatcher, milliseconds
        /// after the last call.
        /// </summary>
        public void Debounce(int milliseconds, Action<object> action)
        {
            this.timer?.Stop();
            this.timer = new DispatcherTimer(TimeSpan.FromMilliseconds(milliseconds), DispatcherPriority.ApplicationIdle, (s, e) =>
            {
                this.timer?.Stop();
                this.timer = null;
                action(null);
            }, Dispatcher.CurrentDispatcher);
        }
    }
}
