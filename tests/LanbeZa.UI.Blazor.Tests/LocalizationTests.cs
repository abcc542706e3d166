/*
 * Checks that components take every visible text from a supplied IHiLocalizationService and fall
 * back to the CoreText constants when none is given. A local helper renders a week calendar, a
 * password field and a notification panel with the same service and collects their labels in
 * document order. One call with the German stub and one with null then give two arrays that can be
 * compared key by key. A busy login form is also scanned to show that no built-in English constant
 * appears once a service is supplied.
 */
using LanbeZa.UI.Core.Abstracts;

namespace LanbeZa.UI.Blazor.Tests;

public class LocalizationTests : BunitContext
{
    /// <summary>
    /// Prefixing each key with "de:" means a rendered "de:Today" proves the text came from the
    /// service and shows which key was asked for.
    /// </summary>
    sealed class GermanTexts : IHiLocalizationService
    {
        public string GetText(string key) => "de:" + key;
    }

    /// <summary>
    /// Start is nullable so an item can lack a start time; the test passes no items, so the
    /// calendar shows its empty-list text.
    /// </summary>
    sealed record Event(string Key, DateTimeOffset? Start);

    [Fact]
    public void CallerTextsReplaceBuiltInTextsElseEnglishShows()
    {
        // Loose mode lets the components' script calls return defaults without setting up each
        // one.
        JSInterop.Mode = JSRuntimeMode.Loose;
        string[] Texts(IHiLocalizationService? texts)
        {
            var calendar = Render<HiWeekCalendar<Event>>(p => p.Add(x => x.Localization, texts).Add(x => x.ShowUnscheduled, true)
                .Add(x => x.ItemKey, e => e.Key).Add(x => x.StartSelector, e => e.Start).Add(x => x.TitleSelector, e => e.Key));
            var field = Render<HiPasswordField>(p => p.Add(x => x.Localization, texts).Add(x => x.Label, "PIN"));
            var panel = Render<HiNotificationPanel>(p => p.Add(x => x.Localization, texts));
            // Distinct keeps the first of any repeated text, so the expected array lists each key
            // once in order of appearance; h3:not([id]) leaves out headings that carry an id.
            return [calendar.Find("section").GetAttribute("aria-label")!, .. calendar.FindAll("button, h3:not([id]), p.hi-muted").Select(e => e.TextContent).Distinct(),
                field.Find("button").TextContent, panel.Find("section").GetAttribute("aria-label")!, panel.Find("p").TextContent];
        }
        Assert.Equal(["de:WeekCalendar", "de:PreviousWeek", "de:Today", "de:NextWeek", "de:NoEvents", "de:Unscheduled", "de:ShowPassword", "de:Notifications", "de:NoData"], Texts(new GermanTexts()));
        // The service reaches the fields, buttons and summary that the form is built from.
        var login = Render<HiLoginForm>(p => p.Add(x => x.Localization, new GermanTexts()).Add(x => x.Busy, true));
        // Gathers every trimmed text node and every attribute value in the login form, so a
        // default could not hide in an aria-label or placeholder.
        var shown = login.FindAll("*").SelectMany(e => e.ChildNodes.OfType<AngleSharp.Dom.IText>().Select(t => t.Data.Trim()).Concat(e.Attributes.Select(a => a.Value)));
        // None of the CoreText constant values may show; reading raw constant values assumes every
        // CoreText field is a const string.
        Assert.Empty(shown.Intersect(typeof(CoreText).GetFields().Select(f => (string)f.GetRawConstantValue()!)));
        Assert.Contains("de:ShowPassword", login.Markup);
        // With a null service the same components show the CoreText defaults in the same order as
        // the keys above.
        Assert.Equal([CoreText.WeekCalendar, CoreText.PreviousWeek, CoreText.Today, CoreText.NextWeek, CoreText.NoEvents, CoreText.Unscheduled, CoreText.ShowPassword, CoreText.Notifications, CoreText.NoData], Texts(null));
    }
}
