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

        /// <summary>
        /// The date and time in the long date and the short time form of the current culture.
        /// </summary>
        [NotNull]
        public static string ToFullDateString(this DateTime value)
        {
            return value.ToLongDateString() + " " + value.ToShortTimeString();
        }

        /// <summary>
        /// The time span as hours, minutes and seconds, such as 26:04:09; the hours go past a day.
        /// </summary>
        [NotNull]
        public static string ToStringElapsed(this TimeSpan value)
        {
            var duration = value.Duration();
            var text = "{0:00}:{1:00}:{2:00}".FormatWith((long)duration.TotalHours, duration.Minutes, duration.Seconds);
            return value < TimeSpan.Zero ? "-" + text : text;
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
