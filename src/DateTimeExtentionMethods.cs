using System;
using Foundation;

namespace SolmeTix.Cookies.iOS
{
    /// <summary>
    /// Extention methods for NSDate and DateTime
    /// </summary>
    public static class DateTimeExtentionMethods
    {
        /// <summary>
        /// Converts NSDate to DateTime. It is considered this DateTime is in Local Time
        /// </summary>
        /// <param name="nsDate">NSDate to convert to DateTime</param>
        /// <returns>DateTime type</returns>
        public static DateTime ToDateTime(this NSDate nsDate)
        {
            // A missing date maps to DateTime.MinValue, which ToNSDate maps back to null.
            if (nsDate == null)
                return default(DateTime);

            // Components are read in the device's current calendar and time zone, so the result is
            // local wall-clock time.
            var cal = NSCalendar.CurrentCalendar;

            var day = (int)cal.GetComponentFromDate(NSCalendarUnit.Day, nsDate);
            var month = (int)cal.GetComponentFromDate(NSCalendarUnit.Month, nsDate);
            var year = (int)cal.GetComponentFromDate(NSCalendarUnit.Year, nsDate);
            var hour = (int)cal.GetComponentFromDate(NSCalendarUnit.Hour, nsDate);
            var min = (int)cal.GetComponentFromDate(NSCalendarUnit.Minute, nsDate);
            var sec = (int)cal.GetComponentFromDate(NSCalendarUnit.Second, nsDate);
            // Nanoseconds become milliseconds, for example 123456789 ns gives 123 ms; anything
            // below a millisecond is dropped.
            var msec = (int)cal.GetComponentFromDate(NSCalendarUnit.Nanosecond, nsDate) / 1000000;

            return new DateTime(year, month, day, hour, min, sec, msec, DateTimeKind.Local);
        }

        /// <summary>
        /// Converts DateTime to NSDate. It is considered this DateTime is in Local Time
        /// </summary>
        /// <param name="dt">DateTime to convert to NSDate</param>
        /// <returns>NSDate</returns>
        public static NSDate ToNSDate(this DateTime dt)
        {
            // MinValue stands for no date, matching ToDateTime's null result.
            if (dt == DateTime.MinValue)
                return null;

            // Utc or Unspecified values are shifted to local time first, so the components match
            // the calendar used below.
            var localDT = dt.ToLocalTime();

            var components = new NSDateComponents
            {
                Year = localDT.Year,
                Month = localDT.Month,
                Day = localDT.Day,
                Hour = localDT.Hour,
                Minute = localDT.Minute,
                Second = localDT.Second,
                Nanosecond = localDT.Millisecond * 1000000
            };
            // Builds the date in the current calendar, the inverse of ToDateTime.
            return NSCalendar.CurrentCalendar.DateFromComponents(components);
        }
    }
}
