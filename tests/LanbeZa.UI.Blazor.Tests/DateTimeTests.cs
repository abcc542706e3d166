/*
 * Tests the date, date-range, time and zoned date-time pickers with bUnit. Input arrives as Change
 * events carrying the strings a browser sends, and the bound values are read back through the Bind
 * callbacks. The checks cover input outside the bounds, which leaves the bound value unchanged,
 * and range messages that join and leave an EditContext. They also cover local times in a named
 * zone that are resolved to an offset, or held until an ambiguous one is chosen.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
namespace LanbeZa.UI.Blazor.Tests;

public class DateTimeTests : BunitContext
{
    [Fact]
    public void DateAndTimeFieldsKeepBoundsAndResolveZoneTimes()
    {
        DateOnly? day = null;
        var date = Render<HiDatePicker>(p => p.Add(x => x.Label, "Day").Add(x => x.Min, new DateOnly(2024, 1, 1)).Add(x => x.Max, new DateOnly(2024, 12, 31)).Bind(x => x.Value, day, v => day = v));
        // A date after Max is refused, so the bound value stays null.
        date.Find("input").Change("2025-01-01");
        Assert.Null(day);
        date.Find("input").Change("2024-05-01");
        Assert.Equal(new DateOnly(2024, 5, 1), day);

        HiDateRange? range = null;
        var ranges = Render<HiDateRangePicker>(p => p.Add(x => x.Id, "trip").Add(x => x.Label, "Trip").Bind(x => x.Value, range, v => range = v));
        ranges.Find("#trip-start").Change("2024-05-10");
        ranges.Find("#trip-end").Change("2024-05-01");
        // An end before the start is still committed, but an alert is shown beside it.
        Assert.Equal(new HiDateRange { Start = new(2024, 5, 10), End = new(2024, 5, 1) }, range);
        Assert.StartsWith("The value is not valid.", ranges.Find("[role=alert]").TextContent);
        // Removed from a form that stays, the picker takes its range message along.
        var context = new EditContext(new object());
        var form = Render<CascadingValue<EditContext>>(p => p.Add(x => x.Value, context).AddChildContent<HiDateRangePicker>(r => r.Add(x => x.Label, "Trip").Add(x => x.Value, range)));
        // Validation fails here because the range still ends before it starts.
        Assert.False(context.Validate());
        form.Render(p => p.Add(x => x.Value, context).Add(x => x.ChildContent, (RenderFragment)(_ => { })));
        Assert.True(context.Validate());

        TimeOnly? time = null;
        var times = Render<HiTimePicker>(p => p.Add(x => x.Label, "Time").Add(x => x.Min, new TimeOnly(9, 0)).Bind(x => x.Value, time, v => time = v));
        // One minute before Min is refused.
        times.Find("input").Change("08:59");
        Assert.Null(time);
        times.Find("input").Change("09:30");
        Assert.Equal(new TimeOnly(9, 30), time);

        DateTimeOffset? value = new DateTimeOffset(2024, 7, 1, 10, 0, 0, TimeSpan.Zero);
        var changes = 0;
        var cut = Render<HiDateTimePicker>(p => p.Add(x => x.Id, "at").Add(x => x.Label, "At").Add(x => x.TimeZoneId, "Europe/Berlin")
            .Add(x => x.Max, new DateTimeOffset(2024, 12, 31, 0, 0, 0, TimeSpan.FromHours(1)))
            .Bind(x => x.Value, value, v => value = v).Add(x => x.Changed, _ => changes++));
        // 10:00 UTC on 1 July shows as 12:00 because Berlin is at +02:00 in summer.
        Assert.Equal("2024-07-01T12:00", cut.Find("#at").GetAttribute("value"));
        Assert.Equal("Europe/Berlin +02:00", cut.Find("#at-zone").TextContent);

        // 02:30 on 27 October 2024 happens twice in Berlin: nothing is committed until an offset is chosen.
        // The browser sends a datetime-local value with seconds.
        cut.Find("#at").Change("2024-10-27T02:30:00");
        // The empty option forces a choice. 120 and 60 are the two possible offsets in minutes:
        // summer time, then standard time.
        Assert.Equal(["", "120", "60"], cut.FindAll("#at-offset option").Select(o => o.GetAttribute("value")));
        Assert.Equal("Choose an offset", cut.Find(".hi-field-errors li").TextContent);
        // While no offset is chosen, the bound value and the change count keep their starting
        // values.
        Assert.Equal((new DateTimeOffset(2024, 7, 1, 10, 0, 0, TimeSpan.Zero), 0), (value, changes));
        cut.Find("#at-offset").Change("60");
        // Choosing 60 minutes commits 02:30 at +01:00, which is the second occurrence of that
        // time.
        Assert.Equal(new DateTimeOffset(2024, 10, 27, 2, 30, 0, TimeSpan.FromHours(1)), value);
        Assert.Equal(1, changes);
        Assert.Empty(cut.FindAll(".hi-field-errors"));

        // 02:30 on 31 March 2024 never happens in Berlin, and 2025 is past Max: both are refused.
        foreach (var refused in new[] { "2024-03-31T02:30:00", "2025-01-05T10:00:00" })
        {
            cut.Find("#at").Change(refused);
            Assert.Equal("The value is not valid.", cut.Find(".hi-field-errors li").TextContent);
            // The count stays at one, so a refused input raises no Changed.
            Assert.Equal(1, changes);
        }
    }

    // Bad settings are refused
    [Fact]
    public void DateTimeFieldsRefuseBadSettings()
    {
        Assert.ThrowsAny<TimeZoneNotFoundException>(() => Render<HiDateTimePicker>(p => p.Add(x => x.Label, "At").Add(x => x.TimeZoneId, "Mars/Olympus")));
        // A zero minute step, like Min after Max or a zero step in seconds below, makes rendering
        // throw.
        Assert.ThrowsAny<ArgumentOutOfRangeException>(() => Render<HiDateTimePicker>(p => p.Add(x => x.Label, "At").Add(x => x.MinuteStep, 0)));
        Assert.Throws<ArgumentException>(() => Render<HiDatePicker>(p => p.Add(x => x.Label, "Day").Add(x => x.Min, new DateOnly(2024, 2, 1)).Add(x => x.Max, new DateOnly(2024, 1, 1))));
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiTimePicker>(p => p.Add(x => x.Label, "Time").Add(x => x.StepSeconds, 0)));
    }
}
