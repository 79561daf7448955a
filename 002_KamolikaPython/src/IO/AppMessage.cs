/*
 * A message carries text, an event name and an optional payload, while a static dictionary keyed
 * by name holds TimeProgress timers that every instance in the process shares. A message built
 * with track set starts or reuses the timer for its event name, and disposing any message with
 * that name disposes and removes the shared timer. Stop only closes a timer and keeps its entry,
 * so Start with that name returns the same closed object until Dispose or Clear removes it.
 */
using Kamolika.Python.Configuration;
using System;
using System.Collections.Generic;

namespace Kamolika.Python.IO
{
    public class AppMessage: IDisposable
    {
        public string EventName { get; set; } = MessageEventType.Display.ToString();
        public object Sender { get; set; }
        public DateTime Created { get; set; } = DateTime.Now;
        public string Channel { get; set; } = "Console";
        public string ID { get; set; } = Guid.NewGuid().ToString();
        public object Payload { get; set; }
        public string Message { get; set; }
        public DateTime Delivered { get; set; }

       private static Dictionary<string, TimeProgress> ProgressTracker = new Dictionary<string, TimeProgress>();
        public AppMessage(string msg, string eventName = "Display", bool track = false)
        {
            Message = msg;
            Sender = this;
            EventName = eventName;
            if (track)
            {
                Start(EventName);
            }
        }

        /// <summary>
        /// Sender stays null here, so WinApp.WriteLine(AppMessage) raises its event with a null
        /// sender.
        /// </summary>
        public AppMessage(string msg, MessageEventType eventType, object data)
        {
            Message = msg;
            Payload = data;
            EventName = eventType.ToString();
        }

        public AppMessage()
        {
            Message = string.Empty;
            Sender = this;
        }

        /// <summary>
        /// Disposes the shared timer for this EventName and removes it from the tracker, so a
        /// later Start creates a new one.
        /// </summary>
        public void Dispose()
        {
            if (ProgressTracker.ContainsKey(EventName))
            {
                ProgressTracker[EventName]?.Dispose();
                ProgressTracker.Remove(EventName);
            }
        }

        public static void Clear() { 
            foreach (var entry in ProgressTracker)
            {
                entry.Value?.Dispose();
            }
            ProgressTracker.Clear();
        }

        public static TimeProgress Start(string name) 
        {
            // An existing timer is returned as it is, without being started again.
            if (ProgressTracker.ContainsKey(name))
            {
                return ProgressTracker[name];
            }
            else
            {
                var progress = new TimeProgress();
                progress.Start();
                ProgressTracker[name] = progress;
                return progress;
            }
        }

        public static void Stop(string name)
        {
            if (ProgressTracker.ContainsKey(name))
            {
                ProgressTracker[name].Close();
            }
        }

    }
}
