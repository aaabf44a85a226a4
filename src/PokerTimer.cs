using System;
using System.Timers;

namespace PokerLibrary
{
    public class PokerTimer
    {
        System.Timers.Timer _timer;
        int _remainingTime;
        DateTime _startTime;

        public delegate void TimerChangedEventHandler(object sender, PokerTimerEvent e);
        public event TimerChangedEventHandler Changed;

        // When the event is fired immediately call the
        // hooked up methods with the associated argument
        protected virtual void OnChanged(PokerTimerEvent e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        /// <summary>
        /// Remaining time is kept in seconds: 5 minutes gives 300.
        /// </summary>
        public PokerTimer(int Minutes)
        {
            _remainingTime = Minutes * 60;
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += OnTimedEvent;
        }

        public PokerTimer()
            : this(0)
        {
        }

        // This method will be called when the event fires, assuming it
        // was properly registered to the Timer object.
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (Changed != null)
            {
                DateTime currTime = DateTime.Now;
                // Start minus now is negative, so adding it counts down: a tick one second later
                // gives -1 and 300 becomes 299. The span is rounded to whole seconds, so a tick that
                // comes a few milliseconds early or late still counts one second, and the start
                // moves on by the seconds counted, so the part of a second left over is kept.
                TimeSpan diff = _startTime - currTime;
                int secondsSinceLastElapsedEvent = (int)Math.Round(diff.TotalSeconds);
                _startTime = _startTime.AddSeconds(-secondsSinceLastElapsedEvent);
                _remainingTime += secondsSinceLastElapsedEvent;
                // 299 is reported as 4 minutes and 59 seconds.
                Changed(this, new PokerTimerEvent(_remainingTime / 60, _remainingTime % 60));
            }
        }

        public void StartTimer()
        {
            _startTime = DateTime.Now;
            _timer.Start();
        }

        /// <summary>
        /// Sets the time left: 1 minute 30 seconds gives 90.
        /// </summary>
        public void ResetTimer(int Min, int Sec)
        {
            _remainingTime = Min * 60;
            _remainingTime += Sec;
        }

        public void SetTimer(int Min, int Sec)
        {
            ResetTimer(Min, Sec);
        }

        /// <summary>
        /// Applies the time since the last tick before stopping the count, so a later StartTimer
        /// does not count the paused period.
        /// </summary>
        public void PauseTimer()
        {
            _timer.Stop();
            DateTime currTime = DateTime.Now;
            TimeSpan diff = _startTime - currTime;
            int secondsSinceLastElapsedEvent = diff.Seconds;
            _startTime = currTime;
            _remainingTime += secondsSinceLastElapsedEvent;
            if (Changed != null)
                Changed(this, new PokerTimerEvent(_remainingTime / 60, _remainingTime % 60));
        }
    }
}
