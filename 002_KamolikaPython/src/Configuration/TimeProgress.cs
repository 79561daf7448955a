/*
 * Counts timer ticks at a fixed interval and reports elapsed time as tick count times interval.
 * Start creates the timer once and wires a handler that writes the signal time, increments
 * TickCount and calls OnTimeProgress. Later Start calls resume the same timer without resetting
 * the count. Close stops it and drops the callback, and Dispose also disposes the timer.
 */
using System;
using System.Timers;

namespace Kamolika.Python.Configuration
{
    using static Kamolika.Python.IO.WinApp;

    public class TimeProgress : IDisposable
    {
        public long IntervalInMilliSeconds { get; set; } = 100;//Default tenth of a second

        public long TotalSlots { get; set; } = 1000;//Default Total Reporting slots

        public long TickCount { get; set; }

        public string Name { get; set; }

        private System.Timers.Timer timer;

        private object lck = new object();

        public TimeProgress()
        {

        }

        public TimeProgress(string name, int interval, int slots = 1000)
        {
            Name = name;
            this.IntervalInMilliSeconds = interval;
            this.TotalSlots = slots;
        }

        public string Start()
        {
            if (timer == null)
            {
                // The count is reset only when the timer is first created.
                TickCount = 0;
                timer = new System.Timers.Timer(IntervalInMilliSeconds);
                timer.Elapsed += (s, e) =>
                {
                    Console.Write(e.SignalTime);
                    // Handlers can overlap, so the increment is locked to keep every tick.
                    lock (lck)
                    {
                        TickCount = TickCount + 1;
                    }
                    if (OnTimeProgress != null)
                    {
                        this.OnTimeProgress(this);
                    }
                };
            }
            timer.Start();
            // Example: 25 ticks at 100 ms reports "Total : 2500 milliseconds".
            return $@"Timer started: Tick count: {TickCount} with gap of {IntervalInMilliSeconds} milliseconds: Total : {TickCount * IntervalInMilliSeconds} milliseconds ";
        }

        public string Report()
        {
            return $@"Time elapsed: Tick count: {TickCount} with gap of {IntervalInMilliSeconds} milliseconds: Total : {TickCount * IntervalInMilliSeconds} milliseconds ";
        }
        public void Close()
        {
            timer?.Stop();
            // Clearing the callback means ticks after a later Start no longer notify anyone.
            this.OnTimeProgress = null;
        }


        public Action<TimeProgress> OnTimeProgress;

        public void Dispose()
        {
            this.Close();
            timer?.Dispose();
        }
    }
}
