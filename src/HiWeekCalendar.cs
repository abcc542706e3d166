/*
 * Renders a seven-day week of caller-supplied items, placing each item whose start falls in the
 * week under the day of its start time in the configured time zone, with an optional list of items
 * that have no start. OnParametersSet validates the keys and recomputes the week start, the sorted
 * scheduled entries and the unscheduled list; BuildRenderTree only reads those fields. The
 * navigation buttons never move the week themselves: they raise WeekChanged, and the shown week
 * changes only when the parent passes a new WeekStart. After a navigation, the clicked button's id
 * is kept so that a later render that is neither busy nor navigating moves focus back to it
 * through a script call.
 */
using LanbeZa.UI.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

public class HiWeekCalendar<TItem> : HiComponentBase
{
    [Parameter] public IReadOnlyList<TItem> Items { get; set; } = [];
    [Parameter] public DateOnly WeekStart { get; set; }
    [Parameter] public DayOfWeek FirstDayOfWeek { get; set; } = DayOfWeek.Monday;
    [Parameter] public string TimeZoneId { get; set; } = "UTC";
    /// <summary>
    /// Must return a nonempty key for every item, with no two keys equal under ordinal comparison,
    /// or OnParametersSet throws; the keys also become render keys for the cards.
    /// </summary>
    [Parameter, EditorRequired] public Func<TItem, string> ItemKey { get; set; } = default!;
    /// <summary>
    /// A null start marks the item as unscheduled, so it never appears in a day column.
    /// </summary>
    [Parameter, EditorRequired] public Func<TItem, DateTimeOffset?> StartSelector { get; set; } = default!;
    [Parameter, EditorRequired] public Func<TItem, string> TitleSelector { get; set; } = default!;
    [Parameter] public RenderFragment<TItem>? ItemTemplate { get; set; }
    [Parameter] public Func<TItem, string?>? ItemHref { get; set; }
    [Parameter] public bool Busy { get; set; }
    [Parameter] public DateOnly? Today { get; set; }
    [Parameter] public TimeProvider TimeProvider { get; set; } = TimeProvider.System;
    [Parameter] public bool ShowUnscheduled { get; set; }
    [Parameter] public EventCallback<DateOnly> WeekChanged { get; set; }
    [Parameter] public EventCallback<TItem> ItemSelected { get; set; }
    /// <summary>
    /// Items whose start lies inside the week, ordered by start instant and then by key, with the
    /// start converted into the configured zone for display and for grouping by day.
    /// </summary>
    private IReadOnlyList<(TItem Item, string Key, DateTimeOffset LocalStart)> _scheduled = [];
    private IReadOnlyList<TItem> _unscheduled = [];
    private DateOnly _start;
    /// <summary>
    /// True while a WeekChanged callback is running; it disables the navigation buttons and blocks
    /// a second navigation.
    /// </summary>
    private bool _navigating;
    /// <summary>
    /// Id of the navigation button to refocus once the parent has responded; null when no focus
    /// move is pending.
    /// </summary>
    private string? _focusNavigation;
    protected override void OnParametersSet()
    {
        // The three required selectors are checked on every parameter set, so a missing one fails
        // before any item is read.
        ArgumentNullException.ThrowIfNull(ItemKey);
        ArgumentNullException.ThrowIfNull(StartSelector);
        ArgumentNullException.ThrowIfNull(TitleSelector);
        var keys = Items.Select(ItemKey).ToArray();
        // A null, blank or repeated key throws. Keys are compared ordinally, so "a" and "A" count
        // as distinct, and they are handed to SetKey below, where siblings need distinct keys.
        if (keys.Any(string.IsNullOrWhiteSpace) || keys.Distinct(StringComparer.Ordinal).Count() != keys.Length)
        { throw new ArgumentException("Calendar item keys must be nonempty and unique."); }
        // The resolved zone is used below to convert each start into local time for the cards and
        // the day grouping.
        var zone = HiDateTimeConversion.Validate(TimeZoneId);
        // _start, derived from WeekStart and FirstDayOfWeek, is the only week this component
        // renders and the base for the previous and next steps of seven days.
        _start = HiDateTimeConversion.WeekStart(WeekStart, FirstDayOfWeek);
        var range = HiDateTimeConversion.WeekRange(_start, TimeZoneId, FirstDayOfWeek);
        // A null start compares false against both bounds under lifted nullable comparison, so
        // unscheduled items are filtered out here. The range is half-open, so an item exactly at
        // range.End is left out. Equal starts are ordered by key, which keeps the order stable
        // across renders.
        _scheduled = Items.Select(item => (item, key: ItemKey(item), start: StartSelector(item)))
            .Where(entry => entry.start >= range.Start && entry.start < range.End)
            .OrderBy(entry => entry.start).ThenBy(entry => entry.key, StringComparer.Ordinal)
            .Select(entry => (entry.item, entry.key, TimeZoneInfo.ConvertTime(entry.start!.Value, zone))).ToArray();
        // Unscheduled items have no time and are sorted by key alone; this list is built even when
        // ShowUnscheduled is false.
        _unscheduled = Items.Where(item => StartSelector(item) == null).OrderBy(ItemKey, StringComparer.Ordinal).ToArray();
    }
    /// <summary>
    /// The target week comes from the Today parameter when it is set. Otherwise it comes from the
    /// current UTC instant of TimeProvider, converted into the zone and cut to its date, so the day
    /// is the zone's date rather than the server's. The result goes through WeekStart like any
    /// other date, and the Today button becomes the focus target.
    /// </summary>
    private Task TodayAsync() => NavigateAsync(HiDateTimeConversion.WeekStart(Today ?? DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(TimeProvider.GetUtcNow(), HiDateTimeConversion.Validate(TimeZoneId)).DateTime), FirstDayOfWeek), "-today");
    /// <summary>
    /// Focus moves only after the parent has finished; while Busy or a navigation is running, the
    /// pending target is kept for a later render.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (_focusNavigation == null || Busy || _navigating) { return; }
        var target = _focusNavigation;
        // The target is cleared before the awaited script call so that a render triggered in the
        // meantime does not focus again.
        _focusNavigation = null;
        await (await ModuleAsync()).InvokeVoidAsync("focusElement", target);
    }
    private async Task NavigateAsync(DateOnly date, string navigationSuffix)
    {
        // Clicks during a running navigation, or while the parent reports Busy, are ignored, which
        // matches the buttons' disabled state.
        if (Busy || _navigating) { return; }
        _navigating = true;
        // The suffix matches the id of the clicked button; for example, Id "cal" with "-next"
        // targets "cal-next".
        _focusNavigation = Id + navigationSuffix;
        // The finally block resets the flag even when the callback throws, so the buttons do not
        // stay disabled.
        try { await WeekChanged.InvokeAsync(date); }
        finally { _navigating = false; }
    }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddMultipleAttributes(1, SafeAttributes);
        __builder.AddAttribute(2, "id", Id);
        __builder.AddAttribute(3, "class", Css("hi-week-calendar"));
        // bool.ToString gives "True" or "False", so it is lowercased to the "true"/"false" values
        // ARIA expects.
        __builder.AddAttribute(4, "aria-busy", Busy.ToString().ToLowerInvariant());
        __builder.AddAttribute(5, "aria-label", Text("WeekCalendar"));

        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "hi-calendar-navigation");
        __builder.OpenElement(8, "button");
        __builder.AddAttribute(9, "id", Id + "-previous");
        __builder.AddAttribute(10, "type", "button");
        __builder.AddAttribute(11, "class", "hi-button hi-button-secondary");
        __builder.AddAttribute(12, "disabled", Busy || _navigating);
        // Previous and Next step exactly seven days from _start, so the parent always receives a
        // week's first day.
        __builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateAsync(_start.AddDays(-7), "-previous")));
        __builder.AddContent(14, Text("PreviousWeek"));
        __builder.CloseElement();
        __builder.AddMarkupContent(15, "\n");
        __builder.OpenElement(16, "button");
        __builder.AddAttribute(17, "id", Id + "-today");
        __builder.AddAttribute(18, "type", "button");
        __builder.AddAttribute(19, "class", "hi-button hi-button-secondary");
        __builder.AddAttribute(20, "disabled", Busy || _navigating);
        __builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TodayAsync));
        __builder.AddContent(22, Text("Today"));
        __builder.CloseElement();
        __builder.AddMarkupContent(23, "\n");
        __builder.OpenElement(24, "button");
        __builder.AddAttribute(25, "id", Id + "-next");
        __builder.AddAttribute(26, "type", "button");
        __builder.AddAttribute(27, "class", "hi-button hi-button-secondary");
        __builder.AddAttribute(28, "disabled", Busy || _navigating);
        __builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateAsync(_start.AddDays(7), "-next")));
        __builder.AddContent(30, Text("NextWeek"));
        __builder.CloseElement();
        __builder.CloseElement();

        // A polite live status line that announces the shown range from _start to _start plus six
        // days, followed by the zone id; the Loading text is appended only while Busy.
        __builder.OpenElement(31, "p");
        __builder.AddAttribute(32, "role", "status");
        __builder.AddAttribute(33, "aria-live", "polite");
        __builder.AddContent(34, _start.ToString("d"));
        __builder.AddMarkupContent(35, " – ");
        __builder.AddContent(36, _start.AddDays(6).ToString("d"));
        __builder.AddMarkupContent(37, " · ");
        __builder.AddContent(38, TimeZoneId);
        if (Busy) { __builder.AddContent(39, Text("Loading")); }
        __builder.CloseElement();

        __builder.OpenElement(40, "div");
        __builder.AddAttribute(41, "class", "hi-calendar-days");
        for (var dayIndex = 0; dayIndex < 7; dayIndex++)
        {
            var day = _start.AddDays(dayIndex);
            // Entries are matched by the date of their local start, not their UTC date. Where
            // keeps the start order of _scheduled, so each day lists its items in time order.
            var entries = _scheduled.Where(entry => DateOnly.FromDateTime(entry.LocalStart.DateTime) == day).ToArray();
            __builder.OpenElement(42, "section");
            __builder.AddAttribute(43, "class", "hi-calendar-day");
            // The heading id includes the day index 0 to 6, so each day section is labelled by its
            // own heading.
            __builder.AddAttribute(44, "aria-labelledby", Id + "-day-" + dayIndex);
            __builder.OpenElement(45, "h3");
            __builder.AddAttribute(46, "id", Id + "-day-" + dayIndex);
            __builder.OpenElement(47, "time");
            // The datetime attribute uses an invariant yyyy-MM-dd value, while the visible text
            // follows the current culture.
            __builder.AddAttribute(48, "datetime", day.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            __builder.AddContent(49, day.ToString("dddd d MMM"));
            __builder.CloseElement();
            __builder.CloseElement();
            if (entries.Length == 0)
            {
                __builder.OpenElement(50, "p");
                __builder.AddAttribute(51, "class", "hi-muted");
                __builder.AddContent(52, Text("NoEvents"));
                __builder.CloseElement();
            }
            foreach (var entry in entries)
            {
                __builder.OpenElement(53, "div");
                __builder.AddAttribute(54, "class", "hi-calendar-entry");
                // Keying each card by its item key lets the diff match cards across renders when
                // entries are added, removed or reordered.
                __builder.SetKey(entry.Key);
                // A link is rendered only when SafeHref returns a value for the item's href.
                if (ItemHref != null && SafeHref(ItemHref(entry.Item)) is { } href)
                {
                    __builder.OpenElement(55, "a");
                    __builder.AddAttribute(56, "class", "hi-calendar-card");
                    __builder.AddAttribute(57, "href", href);
                    __builder.AddAttribute(58, "aria-label", TitleSelector(entry.Item) + " " + entry.LocalStart.ToString("HH:mm"));
                    __builder.AddContent(59, Card(entry.Item, entry.LocalStart));
                    __builder.CloseElement();
                }
                else if (ItemHref?.Invoke(entry.Item) is { Length: > 0 })
                {
                    // When the href is nonempty but SafeHref gave null, the card is an inert div
                    // with no link and no click handler, rather than falling back to the button.
                    __builder.OpenElement(60, "div");
                    __builder.AddAttribute(61, "class", "hi-calendar-card");
                    __builder.AddContent(62, Card(entry.Item, entry.LocalStart));
                    __builder.CloseElement();
                }
                else
                {
                    // With no href callback, or a null or empty href, the card is a button that
                    // raises ItemSelected with the item captured for this iteration.
                    __builder.OpenElement(63, "button");
                    __builder.AddAttribute(64, "type", "button");
                    __builder.AddAttribute(65, "class", "hi-calendar-card");
                    __builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemSelected.InvokeAsync(entry.Item)));
                    __builder.AddContent(67, Card(entry.Item, entry.LocalStart));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();

        // The unscheduled section makes the same choice between link, inert card and button, but
        // its cards show no time.
        if (ShowUnscheduled)
        {
            __builder.OpenElement(68, "section");
            __builder.AddAttribute(69, "class", "hi-calendar-unscheduled");
            __builder.OpenElement(70, "h3");
            __builder.AddContent(71, Text("Unscheduled"));
            __builder.CloseElement();
            foreach (var item in _unscheduled)
            {
                __builder.OpenElement(72, "div");
                // ItemKey is called again here; OnParametersSet has already checked these keys for
                // uniqueness.
                __builder.SetKey(ItemKey(item));
                if (ItemHref != null && SafeHref(ItemHref(item)) is { } href)
                {
                    __builder.OpenElement(73, "a");
                    __builder.AddAttribute(74, "class", "hi-calendar-card");
                    __builder.AddAttribute(75, "href", href);
                    __builder.AddContent(76, Card(item, null));
                    __builder.CloseElement();
                }
                else if (ItemHref?.Invoke(item) is { Length: > 0 })
                {
                    __builder.OpenElement(77, "div");
                    __builder.AddAttribute(78, "class", "hi-calendar-card");
                    __builder.AddContent(79, Card(item, null));
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(80, "button");
                    __builder.AddAttribute(81, "type", "button");
                    __builder.AddAttribute(82, "class", "hi-calendar-card");
                    __builder.AddAttribute(83, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemSelected.InvokeAsync(item)));
                    __builder.AddContent(84, Card(item, null));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            // An empty unscheduled list shows the NoEvents text under the section heading.
            if (_unscheduled.Count == 0)
            {
                __builder.OpenElement(85, "p");
                __builder.AddContent(86, Text("NoEvents"));
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
    /// <summary>
    /// Builds one card body: a time element when start is given, with the round-trip "O" value in
    /// datetime and HH:mm shown as text, then the title and, if supplied, the item template.
    /// </summary>
    private RenderFragment Card(TItem item, DateTimeOffset? start) => __builder2 =>
    {
        if (start != null)
        {
            __builder2.OpenElement(0, "time");
            __builder2.AddAttribute(1, "datetime", start.Value.ToString("O", System.Globalization.CultureInfo.InvariantCulture));
            __builder2.AddContent(2, start.Value.ToString("HH:mm"));
            __builder2.CloseElement();
        }
        __builder2.OpenElement(3, "strong");
        __builder2.AddContent(4, TitleSelector(item));
        __builder2.CloseElement();
        if (ItemTemplate != null) { __builder2.AddContent(5, ItemTemplate(item)); }
    };
}
