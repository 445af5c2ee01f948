using System;
using System.Globalization;

namespace tellaLor.Helpers
{
    public static class DateTimeExtensions
    {
        /// <summary>The settings' date form, "dd-MM-yyyy HH:mm:ss", or without the time.</summary>
        public static string ToSybevanDateFormat(this DateTime date, bool withTime)
        {
            return date.ToString(withTime ? "dd-MM-yyyy HH:mm:ss" : "dd-MM-yyyy", CultureInfo.InvariantCulture);
        }
    }
}
