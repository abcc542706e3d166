/*
 * Checks the week calendar and the split panel under bUnit, with the answers from their JS modules
 * set up on JSInterop. The Calendar helper renders a week calendar of Event records with a fixed
 * week start and the New York time zone, and each check adds its own callbacks through the
 * optional builder action. Events are placed by their start converted to New York local time. The
 * sample instants sit near midnight and on both sides of a daylight-saving change, which shows
 * that days are grouped by local date.
 */
namespace LanbeZa.UI.Blazor.Tests;

public class CalendarTests : BunitContext
{
    /// <summary>
    /// Key serves as both the item key and the title. A null Start gives an event with no place in
    /// the week.
    /// </summary>
    sealed record Event(string Key, DateTimeOffset? Start);

    static IRenderedComponent<HiWeekCalendar<Event>> Calendar(BunitContext ctx, Event[] items, Action<ComponentParameterCollectionBuilder<HiWeekCalendar<Event>>>? more = null) =>
        ctx.Render<HiWeekCalendar<Event>>(p =>
        {
            // The week start passed in is a Wednesday. The checks expect the first rendered day to
            // be the Monday of that week.
            p.Add(x => x.Items, items).Add(x => x.WeekStart, new DateOnly(2024, 3, 6)).Add(x => x.TimeZoneId, "America/New_York")
             .Add(x => x.ItemKey, e => e.Key).Add(x => x.StartSelector, e => e.Start).Add(x => x.TitleSelector, e => e.Key);
            more?.Invoke(p);
        });

    [Fact]
    public void WeekCalendarGroupsByLocalDayNavigatesAndSelects()
    {
        var module = JSInterop.SetupModule(Module.Url);
        module.SetupVoid("focusElement", _ => true);
        DateOnly? week = null;
        Event? selected = null;
        // New York: 03:30Z on Tuesday is Monday 22:30; 03:00Z on Monday 11 March (after the DST change) is Sunday 23:00.
        Event monday = new("mon", new(2024, 3, 5, 3, 30, 0, TimeSpan.Zero)), sunday = new("sun", new(2024, 3, 11, 3, 0, 0, TimeSpan.Zero));
        // Only monday and sunday fall inside the shown week in local time. next lands on the
        // following Monday at 01:00 under the daylight-saving offset, prev on the Sunday before at
        // 23:30, and none has no start, so exactly two cards render.
        Event[] items = [monday, sunday, new("next", new(2024, 3, 11, 5, 0, 0, TimeSpan.Zero)), new("prev", new(2024, 3, 4, 4, 30, 0, TimeSpan.Zero)), new("none", null)];
        var cut = Calendar(this, items, p => p.Add(x => x.WeekChanged, d => week = d).Add(x => x.ItemSelected, e => selected = e));
        var days = cut.FindAll(".hi-calendar-day");
        Assert.Equal("2024-03-04", days[0].QuerySelector("h3 time")!.GetAttribute("datetime"));
        Assert.Equal("22:30mon", days[0].QuerySelector(".hi-calendar-card")!.TextContent);
        Assert.Equal("23:00sun", days[6].QuerySelector(".hi-calendar-card")!.TextContent);
        Assert.Equal(2, cut.FindAll(".hi-calendar-card").Count);
        // Next moves the week forward seven days, raises WeekChanged with the new start, and asks
        // the module to focus the next button by its id.
        cut.Find($"#{cut.Instance.Id}-next").Click();
        Assert.Equal(new DateOnly(2024, 3, 11), week);
        Assert.Equal(cut.Instance.Id + "-next", module.VerifyInvoke("focusElement").Arguments[0]);
        cut.Find($"#{cut.Instance.Id}-previous").Click();
        Assert.Equal(new DateOnly(2024, 2, 26), week);
        // In day order the second card is the sunday event, and that is what ItemSelected must
        // receive.
        cut.FindAll(".hi-calendar-day button.hi-calendar-card")[1].Click();
        Assert.Equal(sunday, selected);
    }

    [Fact]
    public void WeekCalendarIgnoresNavigationWhileBusyAndRefusesRepeatedKeys()
    {
        // Loose mode lets the focus call through without a set-up answer.
        JSInterop.Mode = JSRuntimeMode.Loose;
        var release = new TaskCompletionSource();
        var calls = 0;
        // WeekChanged stays pending until release completes. That keeps the calendar busy, so the
        // today click in between is not counted.
        var cut = Calendar(this, [], p => p.Add(x => x.WeekChanged, async _ => { calls++; await release.Task; }));
        cut.Find($"#{cut.Instance.Id}-next").Click();
        cut.Find($"#{cut.Instance.Id}-today").Click();
        release.SetResult();
        Assert.Equal(1, calls);
        Event item = new("a", null);
        // Passing the same item twice repeats its key, and the calendar refuses the repeat when it
        // renders.
        Assert.Throws<ArgumentException>(() => Calendar(this, [item, item]));
    }

    [Fact]
    public async Task SplitPanelResizesWithinBoundsAndGoesBack()
    {
        var module = JSInterop.SetupModule(Module.Url);
        // createSplitPanel returns a module reference. Its update calls record the size and the
        // open state sent to the script.
        var controller = module.SetupModule(i => i.Identifier == "createSplitPanel");
        controller.SetupVoid("update", _ => true);
        double? size = null;
        bool? open = null;
        var cut = Render<HiSplitPanel>(p => p.Add(x => x.Size, 30).Add(x => x.Open, true)
            .Add(x => x.SizeChanged, s => size = s).Add(x => x.OpenChanged, o => open = o));
        Assert.Equal(cut.Instance.Id, module.Invocations["createSplitPanel"].Single().Arguments[0]);
        Assert.Equal([30d, true], controller.Invocations["update"][^1].Arguments);
        // A resize past the allowed range is brought back into it: 95 comes out as 80. That value
        // shows in SizeChanged, in aria-valuenow and in the next update call.
        await cut.InvokeAsync(() => cut.Instance.ResizedAsync(95));
        Assert.Equal(80, size);
        Assert.Equal("80", cut.Find("[role=separator]").GetAttribute("aria-valuenow"));
        Assert.Equal([80d, true], controller.Invocations["update"][^1].Arguments);
        // NaN is ignored, so the last size of 80 stays.
        await cut.InvokeAsync(() => cut.Instance.ResizedAsync(double.NaN));
        Assert.Equal(80, size);
        // The back button closes the panel through OpenChanged.
        cut.Find(".hi-split-back").Click();
        Assert.False(open);
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiSplitPanel>(p => p.Add(x => x.Size, 90)));
    }
}
