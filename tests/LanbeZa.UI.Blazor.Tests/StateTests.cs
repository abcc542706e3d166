/*
 * Checks banners, notices and full-page state components. The first test covers roles, links,
 * dismissal and showing again after a new message. The second covers default titles, the skeleton
 * line cap, and a retry error that hides the exception text. The third shows that retry is ignored
 * while Busy is set or while an earlier retry is still running.
 */
namespace LanbeZa.UI.Blazor.Tests;

public class StateTests : BunitContext
{
    [Fact]
    public void BannersAnnounceAndDismiss()
    {
        var banner = Render<HiBanner>(p => p.Add(x => x.Severity, HiSeverity.Error).Add(x => x.Title, "Outage").Add(x => x.Message, "Down")
            .Add(x => x.Action, new HiLinkItem { Label = "Status", Href = "/status" }));
        // Error severity gives role alert, while the Info maintenance banner below gives status.
        Assert.Equal("alert", banner.Find("section").GetAttribute("role"));
        Assert.Equal("/status", banner.Find("a").GetAttribute("href"));
        Assert.Equal("status", Render<HiMaintenanceBanner>(p => p.Add(x => x.Severity, HiSeverity.Info).Add(x => x.Message, "Tonight")).Find("section").GetAttribute("role"));
        Assert.Equal("Saved", Render<HiAlert>(p => p.Add(x => x.Message, "Saved")).Find("p").TextContent);
        var dismissed = 0;
        var status = Render<HiSystemStatus>(p => p.Add(x => x.Message, "Degraded").Add(x => x.Dismissible, true).Add(x => x.Dismissed, () => dismissed++));
        status.Find("button").Click();
        Assert.Equal(1, dismissed);
        // After dismissal nothing renders; rendering again with a new message shows the status
        // again.
        Assert.Empty(status.Markup);
        status.Render(p => p.Add(x => x.Message, "Recovered"));
        Assert.Equal("Recovered", status.Find("p").TextContent);
        var notice = Render<HiPrivacyNotice>(p => p.Add(x => x.Content, "<b>We use cookies</b>").Add(x => x.PrivacyLink, new HiLinkItem { Label = "Privacy", Href = "/privacy" }));
        // Content markup appears as text, not parsed HTML, so there is no b element.
        Assert.Empty(notice.FindAll("b"));
        Assert.Equal("/privacy", notice.Find("a").GetAttribute("href"));
    }

    [Fact]
    public void StatesShowTheirTitlesAndRetry()
    {
        Assert.Equal("Nothing here yet", Render<HiEmptyState>().Find("h2").TextContent);
        Assert.Equal("alert", Render<HiErrorState>(p => p.Add(x => x.CorrelationId, "abc")).Find("section").GetAttribute("role"));
        Assert.Equal("true", Render<HiLoadingState>().Find("section").GetAttribute("aria-busy"));
        Assert.Equal("Down for maintenance", Render<HiMaintenanceState>().Find("h2").TextContent);
        Assert.Equal("/", Render<HiNotFound>(p => p.Add(x => x.RetryAction, new HiActionItem { Label = "Home", Href = "/" })).Find("a").GetAttribute("href"));
        Assert.Equal("Custom", Render<HiOfflineState>(p => p.Add(x => x.Title, "Custom")).Find("h2").TextContent);
        // Asking for 20 lines yields 8, so the skeleton caps the line count at 8.
        Assert.Equal(8, Render<HiSkeleton>(p => p.Add(x => x.Lines, 20)).FindAll(".hi-skeleton-line").Count);
        var attempts = 0;
        // The first retry throws a detailed message and the second succeeds.
        var expired = Render<HiSessionExpired>(p => p.Add(x => x.Retry, () => { if (++attempts == 1) throw new InvalidOperationException("secret detail"); }));
        Assert.Equal("Your session has expired", expired.Find("h2").TextContent);
        expired.Find("button").Click();
        // A generic failure text shows instead of the exception message.
        Assert.Equal("The action failed. Please try again.", expired.Find("p[role=alert]").TextContent);
        expired.Find("button").Click();
        Assert.Equal(2, attempts);
        // A retry that succeeds clears the alert.
        Assert.Empty(expired.FindAll("p[role=alert]"));
    }

    [Fact]
    public async Task RetryIsIgnoredWhileBusyOrRunning()
    {
        var attempts = 0;
        var release = new TaskCompletionSource();
        // The retry waits on release, so it stays running until the test releases it.
        var state = Render<HiErrorState>(p => p.Add(x => x.Busy, true).Add(x => x.Retry, async () => { attempts++; await release.Task; }));
        // While Busy is true the click is ignored.
        state.Find("button").Click();
        Assert.Equal(0, attempts);
        state.Render(p => p.Add(x => x.Busy, false));
        // Not awaited, so the first retry stays pending and the section reports aria-busy.
        var first = state.Find("button").ClickAsync(new());
        Assert.Equal("true", state.Find("section").GetAttribute("aria-busy"));
        // A second click during the running retry is ignored, so attempts ends at 1.
        state.Find("button").Click();
        release.SetResult();
        await first;
        Assert.Equal(1, attempts);
    }
}
