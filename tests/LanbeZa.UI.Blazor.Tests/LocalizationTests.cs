using LanbeZa.UI.Core.Abstracts;

namespace LanbeZa.UI.Blazor.Tests;

public class LocalizationTests : BunitContext
{
    sealed class GermanTexts : IHiLocalizationService
    {
        public string GetText(string key) => "de:" + key;
    }

    sealed record Event(string Key, DateTimeOffset? Start);

    // Job 34
    [Fact]
    public void CallerTextsReplaceBuiltInTextsElseEnglishShows()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        string[] Texts(IHiLocalizationService? texts)
        {
            var calendar = Render<HiWeekCalendar<Event>>(p => p.Add(x => x.Localization, texts).Add(x => x.ShowUnscheduled, true)
                .Add(x => x.ItemKey, e => e.Key).Add(x => x.StartSelector, e => e.Start).Add(x => x.TitleSelector, e => e.Key));
            var field = Render<HiPasswordField>(p => p.Add(x => x.Localization, texts).Add(x => x.Label, "PIN"));
            var panel = Render<HiNotificationPanel>(p => p.Add(x => x.Localization, texts));
            return [calendar.Find("section").GetAttribute("aria-label")!, .. calendar.FindAll("button, h3:not([id]), p.hi-muted").Select(e => e.TextContent).Distinct(),
                field.Find("button").TextContent, panel.Find("section").GetAttribute("aria-label")!, panel.Find("p").TextContent];
        }
        Assert.Equal(["de:WeekCalendar", "de:PreviousWeek", "de:Today", "de:NextWeek", "de:NoEvents", "de:Unscheduled", "de:ShowPassword", "de:Notifications", "de:NoData"], Texts(new GermanTexts()));
        // A cascaded service also reaches the components that others render inside them.
        var cascaded = Render<Microsoft.AspNetCore.Components.CascadingValue<IHiLocalizationService>>(p => p.Add(x => x.Value, new GermanTexts())
            .AddChildContent<HiNotificationPanel>(q => q.Add(x => x.Items, [new NotificationItem { Id = "n1", Title = "Build" }])));
        Assert.Contains("de:Unread", cascaded.Markup);
        Assert.Equal([CoreText.WeekCalendar, CoreText.PreviousWeek, CoreText.Today, CoreText.NextWeek, CoreText.NoEvents, CoreText.Unscheduled, CoreText.ShowPassword, CoreText.Notifications, CoreText.NoData], Texts(null));
    }
}
