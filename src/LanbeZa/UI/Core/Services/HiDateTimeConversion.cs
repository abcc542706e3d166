using System.Globalization;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Services;
/// <summary>Converts local date-time text in an IANA time zone into instants, and weeks into ranges.</summary>
public static class HiDateTimeConversion
{
    /// <summary>Returns the zone; an unknown zone, a step below 1 or min after max throws.</summary>
    public static TimeZoneInfo Validate(string timeZoneId, int minuteStep = 1, DateTimeOffset? min = null, DateTimeOffset? max = null)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(timeZoneId);
        ArgumentOutOfRangeException.ThrowIfLessThan(minuteStep, 1);
        if (min > max) throw new ArgumentException("Min must not be later than Max.", nameof(min));
        return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
    }
    /// <summary>
    /// Parses yyyy-MM-ddTHH:mm, or yyyy-MM-ddTHH:mm:ss as a browser sends it, as a local time in the
    /// zone. Empty text is a valid null unless required. A time in a daylight-saving gap is invalid;
    /// an ambiguous one lists both offsets in Choices and is valid only once offsetMinutes names one.
    /// The minute must be on a multiple of minuteStep counted from 1970-01-01T00:00, and the instant
    /// within min and max.
    /// </summary>
    public static HiDateTimeResolution Resolve(string? localText, string timeZoneId, int? offsetMinutes, int minuteStep, DateTimeOffset? min, DateTimeOffset? max, bool required)
    {
        var zone = Validate(timeZoneId, minuteStep, min, max);
        var invalid = new HiDateTimeResolution { ErrorKey = "InvalidValue" };
        if (string.IsNullOrWhiteSpace(localText)) return required ? invalid : new() { IsValid = true };
        if (!DateTime.TryParseExact(localText, ["yyyy-MM-dd'T'HH:mm", "yyyy-MM-dd'T'HH:mm:ss"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var local) || zone.IsInvalidTime(local))
            return invalid;
        DateTimeOffset[] choices = zone.IsAmbiguousTime(local)
            ? zone.GetAmbiguousTimeOffsets(local).Select(offset => new DateTimeOffset(local, offset)).OrderBy(choice => choice.UtcDateTime).ToArray()
            : [new DateTimeOffset(local, zone.GetUtcOffset(local))];
        var value = choices.Length == 1 ? choices[0] : choices.FirstOrDefault(choice => (int)choice.Offset.TotalMinutes == offsetMinutes);
        if (value == default) return new() { ErrorKey = "ChooseOffset", Choices = choices };
        if ((long)(local - DateTime.UnixEpoch).TotalMinutes % minuteStep != 0 || value < min || value > max)
            return invalid with { Choices = choices };
        return new() { Value = value, IsValid = true, Choices = choices };
    }
    /// <summary>The first day of the week that holds date.</summary>
    public static DateOnly WeekStart(DateOnly date, DayOfWeek firstDayOfWeek) =>
        date.AddDays(-(((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7));
    /// <summary>The week that holds date, from local midnight of its first day to that of the next week's.</summary>
    public static (DateTimeOffset Start, DateTimeOffset End) WeekRange(DateOnly date, string timeZoneId, DayOfWeek firstDayOfWeek)
    {
        var zone = Validate(timeZoneId);
        var start = WeekStart(date, firstDayOfWeek);
        return (Midnight(start, zone), Midnight(start.AddDays(7), zone));
    }
    private static DateTimeOffset Midnight(DateOnly day, TimeZoneInfo zone)
    {
        var local = day.ToDateTime(TimeOnly.MinValue);
        return new DateTimeOffset(local, zone.GetUtcOffset(local));
    }
}
