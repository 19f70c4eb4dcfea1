/*
 * Wraps a DateTime, and every constructor, and so every arithmetic method and operator that yields
 * a new value, gives it UTC kind. Comparison, equality and hashing use the wrapped value. The
 * string form is the round-trip "o" pattern, which Parse and the nested TypeConverter read back,
 * so a value survives text conversion with its exact ticks.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace gartaVel.Engine.Time
{
    /// <summary>
    /// A point of time that is always in UTC; serialized as an ISO 8601 string.
    /// </summary>
    [TypeConverter(typeof(UTCDateTimeConverter))]
    public struct UTCDateTime : IComparable<UTCDateTime>, IEquatable<UTCDateTime>
    {
        private readonly DateTime value;

        /// <summary>
        /// Tick 0 of UTC kind; it compares equal to default(UTCDateTime), since DateTime equality
        /// ignores the kind.
        /// </summary>
        public static readonly UTCDateTime MinValue = new UTCDateTime(DateTime.MinValue.Ticks);

        public static UTCDateTime Now
        {
            get { return new UTCDateTime(DateTime.UtcNow); }
        }

        public UTCDateTime(long ticks)
        {
            // The ticks are taken as a UTC time as they are; values outside the DateTime range
            // throw ArgumentOutOfRangeException.
            value = new DateTime(ticks, DateTimeKind.Utc);
        }

        public UTCDateTime(int year, int month, int day, int hour, int minute, int second)
        {
            value = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);
        }

        public UTCDateTime(DateTime dateTime)
        {
            // Only a Local value is shifted; Unspecified and Utc values keep their clock reading
            // and are relabeled. Local 12:00 on a UTC+9 machine becomes 03:00 UTC, while
            // Unspecified 12:00 stays 12:00 UTC.
            value = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }

        public int Year { get { return value.Year; } }
        public int Month { get { return value.Month; } }
        public int Day { get { return value.Day; } }
        public int Hour { get { return value.Hour; } }
        public int Minute { get { return value.Minute; } }
        public int Second { get { return value.Second; } }
        public DayOfWeek DayOfWeek { get { return value.DayOfWeek; } }
        public long Ticks { get { return value.Ticks; } }
        public int DayOfYear { get { return value.DayOfYear; } }

        /// <summary>
        /// The wrapped value is readonly, so each Add returns a new UTCDateTime and leaves this one
        /// unchanged.
        /// </summary>
        public UTCDateTime Add(TimeSpan timeSpan) { return new UTCDateTime(value.Add(timeSpan)); }
        public UTCDateTime AddDays(double days) { return new UTCDateTime(value.AddDays(days)); }
        public UTCDateTime AddHours(double hours) { return new UTCDateTime(value.AddHours(hours)); }
        public UTCDateTime AddMinutes(double minutes) { return new UTCDateTime(value.AddMinutes(minutes)); }
        public UTCDateTime AddSeconds(double seconds) { return new UTCDateTime(value.AddSeconds(seconds)); }
        public UTCDateTime AddMilliseconds(double milliseconds) { return new UTCDateTime(value.AddMilliseconds(milliseconds)); }
        public TimeSpan Subtract(UTCDateTime other) { return value - other.value; }

        public static UTCDateTime Parse(string text)
        {
            // AssumeUniversal reads text with no offset as UTC, and AdjustToUniversal shifts text
            // with an offset to UTC: 09:00+09:00 becomes 00:00. Unreadable text throws
            // FormatException.
            return new UTCDateTime(DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));
        }

        public static TimeSpan operator -(UTCDateTime a, UTCDateTime b) { return a.value - b.value; }
        public static UTCDateTime operator -(UTCDateTime a, TimeSpan b) { return new UTCDateTime(a.value - b); }
        public static UTCDateTime operator +(UTCDateTime a, TimeSpan b) { return new UTCDateTime(a.value + b); }
        public static bool operator <(UTCDateTime a, UTCDateTime b) { return a.value < b.value; }
        public static bool operator >(UTCDateTime a, UTCDateTime b) { return a.value > b.value; }
        public static bool operator <=(UTCDateTime a, UTCDateTime b) { return a.value <= b.value; }
        public static bool operator >=(UTCDateTime a, UTCDateTime b) { return a.value >= b.value; }
        /// <summary>
        /// DateTime equality compares ticks only, so values with the same ticks are equal whatever
        /// their kind.
        /// </summary>
        public static bool operator ==(UTCDateTime a, UTCDateTime b) { return a.value == b.value; }
        public static bool operator !=(UTCDateTime a, UTCDateTime b) { return a.value != b.value; }

        public int CompareTo(UTCDateTime other) { return value.CompareTo(other.value); }
        public bool Equals(UTCDateTime other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is UTCDateTime && Equals((UTCDateTime)obj); }
        public override int GetHashCode() { return value.GetHashCode(); }

        public string ToString(string format) { return value.ToString(format, CultureInfo.InvariantCulture); }
        /// <summary>
        /// The "o" pattern keeps all seven fractional digits and, for UTC kind, ends with Z, so
        /// Parse gives back the same ticks.
        /// </summary>
        public override string ToString() { return value.ToString("o", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Lets TypeDescriptor-based code turn the struct into its "o" string and back; other
        /// source and destination types are left to the base TypeConverter.
        /// </summary>
        private class UTCDateTimeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                string text = value as string;
                return text != null ? Parse(text) : base.ConvertFrom(context, culture, value);
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                return destinationType == typeof(string) ? ((UTCDateTime)value).ToString() : base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
