using System;

namespace ExitGames.Client.DemoParticle
{
    /// <summary>
    /// This class help us measure time. Use it to check in regular intervals.
    /// </summary>
    public class TimeKeeper
    {
        bool shouldExecute;

        int lastExecutionTime = Environment.TickCount;

        public TimeKeeper(int interval)
        {
            this.IsEnabled = true;
            this.Interval = interval;
        }

        /// <summary>
        /// Milliseconds between checks.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Stops returning "true" in future.
        /// </summary>
        public bool IsEnabled { get; set; }

        public bool ShouldExecute
        {
            // A pending manual request fires regardless of elapsed time. Subtracting TickCount
            // values keeps the elapsed time correct across a wrap, because int subtraction wraps
            // too.
            get { return this.IsEnabled && (this.shouldExecute || Environment.TickCount - this.lastExecutionTime > this.Interval); }
            set { this.shouldExecute = value; }
        }

        /// <summary>
        /// Call this after acting on a true result, or ShouldExecute keeps returning true.
        /// </summary>
        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = Environment.TickCount;
        }
    }
}
