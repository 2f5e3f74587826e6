using System;

namespace KcdCert.Providers
{
    /// <summary>
    /// Default date-time generator (Now())
    /// </summary>
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime Now()
        {
            // Local time, not UTC; verification reuses the stored timestamp, not this.
            return DateTime.Now;
        }
    }
}
