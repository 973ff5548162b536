// Stand-in for Xamarin.iOS's Foundation: dates and a calendar in this machine's local time zone.
using System;

namespace Foundation
{
    /// <summary>
    /// A point in time
    /// </summary>
    public class NSDate
    {
        internal readonly DateTime Utc;

        internal NSDate(DateTime utc)
        {
            Utc = utc;
        }
    }

    /// <summary>
    /// Parts of a date
    /// </summary>
    public enum NSCalendarUnit : ulong
    {
        Year, Month, Day, Hour, Minute, Second, Nanosecond
    }

    /// <summary>
    /// Parts of a date to build it from
    /// </summary>
    public class NSDateComponents
    {
        public nint Year { get; set; }
        public nint Month { get; set; }
        public nint Day { get; set; }
        public nint Hour { get; set; }
        public nint Minute { get; set; }
        public nint Second { get; set; }
        public nint Nanosecond { get; set; }
    }

    /// <summary>
    /// Calendar that reads and builds dates in local time
    /// </summary>
    public class NSCalendar
    {
        /// <summary>
        /// The calendar of this machine's time zone
        /// </summary>
        public static NSCalendar CurrentCalendar { get; } = new NSCalendar();

        /// <summary>
        /// Gives one part of the date in local time
        /// </summary>
        public nint GetComponentFromDate(NSCalendarUnit unit, NSDate date)
        {
            var local = date.Utc.ToLocalTime();
            return unit switch
            {
                NSCalendarUnit.Year => local.Year,
                NSCalendarUnit.Month => local.Month,
                NSCalendarUnit.Day => local.Day,
                NSCalendarUnit.Hour => local.Hour,
                NSCalendarUnit.Minute => local.Minute,
                NSCalendarUnit.Second => local.Second,
                _ => (nint)(local.Ticks % TimeSpan.TicksPerSecond * 100)
            };
        }

        /// <summary>
        /// Builds the date from its parts in local time
        /// </summary>
        public NSDate DateFromComponents(NSDateComponents c)
        {
            var local = new DateTime((int)c.Year, (int)c.Month, (int)c.Day, (int)c.Hour, (int)c.Minute, (int)c.Second, DateTimeKind.Local);
            return new NSDate(local.AddTicks(c.Nanosecond / 100).ToUniversalTime());
        }
    }
}
