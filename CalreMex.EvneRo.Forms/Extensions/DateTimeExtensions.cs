/*
 * Turns a timestamp into a short display label measured against the injected service's UTC date: a
 * time for today, a localized yesterday label, a weekday name within the past week, otherwise a
 * short date.
 */
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;
using System;
using System.Globalization;

namespace CalreMex.EvneRo.Forms.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToFriendlyString(this DateTime dateTime, IDateTimeService dateTimeService)
        {
            // A default date or a missing service yields null, so callers must handle null.
            if (dateTime == default(DateTime) || dateTimeService == null)
            {
                return null;
            }

            var utcNow = dateTimeService.UtcNow;

            // Only calendar dates are compared, and the input is not converted to UTC first.
            if (dateTime.Date == utcNow.Date)
            {
                return dateTime.ToShortTimeString();
            }

            if (dateTime.Date == utcNow.Date.AddDays(-1))
            {
                return LocalizedResources.DateTimeExtensions_YesterdayLabel;
            }

            // If today is the 10th, the cutoff is the 2nd, so the 3rd through the 8th get weekday
            // names. The 2nd gets a short date. Future dates also pass this check.
            if (dateTime.Date > utcNow.Date.AddDays(-8))
            {
                return DateTimeFormatInfo.CurrentInfo?.GetDayName(dateTime.DayOfWeek);
            }

            return dateTime.ToShortDateString();
        }
    }
}
