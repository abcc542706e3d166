/*
 * Tests the presentational cards, badges, avatars and progress components by rendering each with
 * bUnit and checking the markup they emit. The checks cover classes derived from severity and
 * trend, text built from values and names, and links and images that are dropped for script URLs.
 * They also cover ranges that are clamped or refused. No test drives interaction beyond an image
 * error event.
 */
namespace LanbeZa.UI.Blazor.Tests;

public class DisplayTests : BunitContext
{
    [Fact]
    public void CardsShowTitlesMetricsAndTrends()
    {
        Assert.Equal("/orders", Render<HiCard>(p => p.Add(x => x.Title, "Orders").Add(x => x.Href, "/orders")).Find("h3 a").GetAttribute("href"));
        // A javascript: Href renders no link at all.
        Assert.Empty(Render<HiPromotionCard>(p => p.Add(x => x.Title, "Offer").Add(x => x.Href, "javascript:alert(1)")).FindAll("a"));
        var quick = Render<HiQuickActions>(p => p.Add(x => x.Title, "Quick").Add(x => x.Actions, "<button>Run</button>"));
        Assert.Equal("Run", quick.Find(".hi-card-actions").TextContent);
        Assert.Equal("Up", Render<HiServiceCard>(p => p.Add(x => x.Title, "API").Add(x => x.Status, "Up")).Find(".hi-status").TextContent);
        // Warning severity, an upward trend and a positive evaluation each show up below as a
        // class, a symbol or hidden text.
        var kpi = Render<HiKpiCard>(p => p.Add(x => x.Label, "Revenue").Add(x => x.ValueText, "12").Add(x => x.Unit, "k€").Add(x => x.Severity, HiSeverity.Warning)
            .Add(x => x.TrendText, "+5%").Add(x => x.TrendDirection, HiTrendDirection.Up).Add(x => x.Evaluation, HiTrendEvaluation.Positive));
        Assert.Contains("hi-severity-warning", kpi.Find("article").ClassName);
        // The value and the unit are joined by a space.
        Assert.Equal("12 k€", kpi.Find(".hi-kpi-value").TextContent);
        Assert.Equal("↑", kpi.Find(".hi-trend [aria-hidden]").TextContent);
        Assert.Contains("is-positive", kpi.Find(".hi-trend").ClassName);
        // The evaluation is also given as visually hidden text, since the arrow itself is marked
        // aria-hidden.
        Assert.Equal("Positive", kpi.Find(".hi-trend .hi-visually-hidden").TextContent);
        // With no value text, the metric card shows a dash followed by a trailing space.
        Assert.Equal("— ", Render<HiMetricCard>(p => p.Add(x => x.Label, "Load")).Find(".hi-kpi-value").TextContent);
        Assert.Equal("Empty", Render<HiHealthCard>(p => p.Add(x => x.Label, "Disk")).Find(".hi-visually-hidden").TextContent);
        Assert.Equal("Users", Render<HiStatCard>(p => p.Add(x => x.Label, "Users").Add(x => x.ValueText, "3")).Find("h3").TextContent);
        // A trend text of 0% with no direction set shows the en dash symbol.
        Assert.Equal("–", Render<HiTrendIndicator>(p => p.Add(x => x.TrendText, "0%")).Find("[aria-hidden]").TextContent);
        Assert.Equal("Contoso", Render<HiTenantCard>(p => p.Add(x => x.Tenant, new TenantPresentation { DisplayName = "Contoso" })).Find("h3").TextContent);
        var profile = Render<HiUserProfileCard>(p => p.Add(x => x.User, new UserPresentation { DisplayName = "Ada Lovelace" }).Add(x => x.Tenant, new TenantPresentation { DisplayName = "Contoso" }));
        Assert.Equal("Ada Lovelace", profile.Find("h3").TextContent);
        // The initials AL are taken from the two words of Ada Lovelace.
        Assert.Equal("AL", profile.Find(".hi-avatar span").TextContent);
        Assert.Equal("Contoso", profile.Find("article > p").TextContent);
    }

    [Fact]
    public void BadgesAndAvatarsShowTheirPeople()
    {
        var badge = Render<HiBadge>(p => p.Add(x => x.Text, "New").Add(x => x.Severity, HiSeverity.Info));
        Assert.Equal("hi-badge hi-severity-info", badge.Find("span").ClassName);
        Assert.Equal("New", badge.Find("span").TextContent);
        // An undefined severity value such as 42 falls back to the neutral class.
        Assert.Contains("hi-severity-neutral", Render<HiStatusBadge>(p => p.Add(x => x.Text, "Odd").Add(x => x.Severity, (HiSeverity)42)).Find("span").ClassName);
        var avatar = Render<HiAvatar>(p => p.Add(x => x.Name, "Ada Lovelace").Add(x => x.ImageUrl, "/ada.png"));
        Assert.Equal("Ada Lovelace", avatar.Find("[role=img]").GetAttribute("aria-label"));
        // An image load error removes the img and leaves the labelled role=img element.
        avatar.Find("img").TriggerEvent("onerror", new Microsoft.AspNetCore.Components.Web.ErrorEventArgs());
        Assert.Empty(avatar.FindAll("img"));
        Assert.Empty(Render<HiAvatar>(p => p.Add(x => x.Name, "Eve").Add(x => x.ImageUrl, "javascript:alert(1)")).FindAll("img"));
        var people = Enumerable.Range(1, 7).Select(i => new UserPresentation { DisplayName = "User " + i }).ToList();
        var group = Render<HiAvatarGroup>(p => p.Add(x => x.Items, people));
        // Seven users with the default limit show five avatars and a +2 summary whose list names
        // the two hidden users.
        Assert.Equal(5, group.FindAll(".hi-avatar").Count);
        Assert.Equal("+2", group.Find("summary").TextContent);
        Assert.Equal(["User 6", "User 7"], group.FindAll("li").Select(li => li.TextContent));
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiAvatarGroup>(p => p.Add(x => x.MaxVisible, 0)));
    }

    [Fact]
    public void ProgressShowsValuesWithinTheirRange()
    {
        var bar = Render<HiProgressBar>(p => p.Add(x => x.Label, "Upload").Add(x => x.Min, 20).Add(x => x.Max, 120).Add(x => x.Value, 150));
        // Value 150 in the range 20 to 120 is clamped to 120 and scaled to a percentage: (120 -
        // 20) / (120 - 20) gives 100. The text keeps the raw 150 / 120.
        Assert.Equal("100", bar.Find("progress").GetAttribute("value"));
        Assert.Equal("100", bar.Find("progress").GetAttribute("max"));
        Assert.Equal("150 / 120", bar.Find(".hi-number").TextContent);
        Assert.False(Render<HiProgressBar>(p => p.Add(x => x.Label, "Wait").Add(x => x.Indeterminate, true)).Find("progress").HasAttribute("value"));
        var circle = Render<HiCircularProgress>(p => p.Add(x => x.Max, 200).Add(x => x.Value, 50));
        // 50 of 200 is 25 percent, so the arc gets a dash of 25 and a gap of 100.
        Assert.Equal("25 100", circle.Find(".hi-progress-arc").GetAttribute("stroke-dasharray"));
        Assert.Equal("25", circle.Find("progress").GetAttribute("value"));
        // The score is shown out of four, and with no score the component shows No data.
        Assert.Equal("3 / 4", Render<HiPasswordStrength>(p => p.Add(x => x.Score, 3)).Find("meter").TextContent);
        Assert.Equal("No data", Render<HiPasswordStrength>().Find("span").TextContent);
    }

    [Fact]
    public void ProgressRefusesInvalidRanges()
    {
        // Equal Min and Max, a NaN value and a score above four each throw.
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiProgressBar>(p => p.Add(x => x.Min, 10).Add(x => x.Max, 10)));
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiCircularProgress>(p => p.Add(x => x.Value, double.NaN)));
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiPasswordStrength>(p => p.Add(x => x.Score, 5)));
    }
}
