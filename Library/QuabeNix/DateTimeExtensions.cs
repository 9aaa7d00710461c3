namespace QuabeNix
{
    using System;

    public static class DateTimeExtensions
    {
        /// <summary>
        /// The time gone by since the value.
        /// </summary>
        public static TimeSpan Elapsed(this DateTime value)
        {
            return DateTime.Now - value;
        }

        public static TimeSpan StripMilliseconds(this TimeSpan value)
        {
            return TimeSpan.FromSeconds(Math.Floor(value.TotalSeconds));
        }

        /// <summary>
        /// Tells whether the value lies between from and to, both included.
        /// </summary>
        public static bool IsInRange(this DateTime value, DateTime from, DateTime to)
        {
            return value >= from && value <= to;
        }
    }
}
