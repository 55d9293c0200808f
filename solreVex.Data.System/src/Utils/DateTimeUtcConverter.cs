/*
 * Stores DateTime values as UTC, converting any non-UTC kind, and turns values read back into
 * local time.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace solreVex.Data.System.Utils
{
    internal class DateTimeUtcConverter : ValueConverter<DateTime, DateTime>
    {
        public DateTimeUtcConverter() : base(
            d => d.Kind != DateTimeKind.Utc ? d.ToUniversalTime() : d,
            d => d.ToLocalTime())
        { }
    }
}
