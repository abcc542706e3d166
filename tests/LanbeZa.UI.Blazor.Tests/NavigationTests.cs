/*
 * Renders the navigation components and checks their markup. The first test feeds a javascript:
 * href to a link, a list, breadcrumbs and a footer, and expects each one to drop the link or
 * render it disabled. The second builds a sidebar with branding and active, disabled and nested
 * items, then checks the top bar and page header slots. The third drives tabs by click and by keys
 * while recording focusElement calls, and checks that the disabled tab is skipped.
 */
using LanbeZa.UI.Core.Options;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Tests;

public class NavigationTests : BunitContext
{
    /// <summary>
    /// A javascript: scheme href, used as the rejected input for every component below.
    /// </summary>
    private const string Unsafe = "javascript:alert(1)";

    [Fact]
    public void LinksAndListsDropUnsafeHrefs()
    {
        Assert.Equal("/docs", Render<HiLink>(p => p.Add(x => x.Href, "/docs").Add(x => x.Text, "Docs")).Find("a").GetAttribute("href"));
        // A rejected href renders a span marked aria-disabled in place of an anchor.
        Assert.Equal("true", Render<HiLink>(p => p.Add(x => x.Href, Unsafe).Add(x => x.Text, "Bad")).Find("span").GetAttribute("aria-disabled"));
        var list = Render<HiList>(p => p.Add(x => x.Items, [new() { Id = "1", Title = "One", Href = "/one", Description = "First" }, new() { Id = "2", Title = "Two", Href = Unsafe }]));
        Assert.Equal("/one", list.Find("li a").GetAttribute("href"));
        // Only one anchor exists because the second item's href is rejected.
        Assert.Single(list.FindAll("a"));
        Assert.Equal("First", list.Find("li p").TextContent);
        var crumbs = Render<HiBreadcrumbs>(p => p.Add(x => x.Links, [new() { Label = "Home", Href = "/" }, new() { Label = "Bad", Href = Unsafe }, new() { Label = "Page", Href = "/page" }]));
        // Only "/" is a link: the Bad crumb loses its link, and the last crumb renders as
        // aria-current text rather than an anchor.
        Assert.Equal(["/"], crumbs.FindAll("a").Select(a => a.GetAttribute("href")));
        Assert.Equal("Page", crumbs.Find("[aria-current=page]").TextContent);
        var footer = Render<HiFooter>(p => p.Add(x => x.Links, [new() { Label = "Terms", Href = "/terms" }, new() { Label = "Bad", Href = Unsafe }]));
        // The footer text is just "Terms", so the rejected link adds no text at all.
        Assert.Equal("Terms", footer.Find("footer").TextContent);
    }

    [Fact]
    public void SidebarRendersBrandAndNavigation()
    {
        // The items cover an active link, a disabled link, and an active parent with a child.
        NavItem[] items = [
            new() { Id = "home", Label = "Home", Href = "/", IsActive = true },
            new() { Id = "admin", Label = "Admin", Href = "/admin", IsDisabled = true },
            new() { Id = "reports", Label = "Reports", IsActive = true, Children = [new() { Id = "daily", Label = "Daily", Href = "/daily" }] }];
        var sidebar = Render<HiSidebar>(p => p.Add(x => x.Items, items).Add(x => x.Open, true).Add(x => x.Branding, new BrandingOptions { LogoUrl = "/logo.svg", LogoAlt = "Logo", ProductName = "Lanbe" }));
        Assert.Contains("is-open", sidebar.Find("aside").ClassName);
        Assert.Equal("Lanbe", sidebar.Find(".hi-brand-logo").TextContent);
        Assert.Equal("/logo.svg", sidebar.Find(".hi-brand-logo img").GetAttribute("src"));
        Assert.Equal("Navigation", sidebar.Find("nav").GetAttribute("aria-label"));
        Assert.Equal("/", sidebar.Find("a[aria-current=page]").GetAttribute("href"));
        // A disabled item renders as a span with aria-disabled; the aria-label is the one the
        // sidebar builds for it.
        Assert.Equal("A Admin", sidebar.Find("span[aria-disabled=true]").GetAttribute("aria-label"));
        // An active parent with children renders as an open details element.
        Assert.True(sidebar.Find("details").HasAttribute("open"));
        Assert.Equal("/daily", sidebar.Find("details a").GetAttribute("href"));
        // A logo URL with a rejected scheme renders no img.
        Assert.Empty(Render<HiBrandLogo>(p => p.Add(x => x.Branding, new BrandingOptions { LogoUrl = Unsafe, ProductName = "Lanbe" })).FindAll("img"));
        var top = Render<HiTopBar>(p => p.AddChildContent("<b>Title</b>").Add(x => x.Actions, "<button>Menu</button>"));
        Assert.Equal("Menu", top.Find(".hi-topbar-actions").TextContent);
        var header = Render<HiPageHeader>(p => p.Add(x => x.Title, "Orders").Add(x => x.Description, "All orders").Add(x => x.Actions, "<button>New</button>"));
        Assert.Equal("Orders", header.Find("h1").TextContent);
        Assert.Equal("All orders", header.Find("p").TextContent);
        Assert.Equal("New", header.Find(".hi-page-actions").TextContent);
    }

    [Fact]
    public void TabsSelectAndSkipDisabledTabsByKey()
    {
        // Tabs move focus through the module's focusElement; setting it up records each call for
        // the check at the end.
        var module = JSInterop.SetupModule(Module.Url);
        module.SetupVoid("focusElement", _ => true);
        var changes = new List<string>();
        // SelectedId names the disabled tab b, yet tab a shows as selected, so a disabled
        // selection falls to the first enabled tab.
        var tabs = Render<HiTabs>(p => p.Add(x => x.Id, "t").Add(x => x.Label, "Sections").Add(x => x.SelectedId, "b")
            .Add(x => x.Items, [new() { Id = "a", Label = "A" }, new() { Id = "b", Label = "B", Disabled = true }, new() { Id = "c", Label = "C" }])
            .Add(x => x.SelectedIdChanged, (string id) => changes.Add(id)));
        Assert.Equal("true", tabs.Find("#t-tab-a").GetAttribute("aria-selected"));
        tabs.Find("#t-tab-c").Click();
        Assert.Equal("true", tabs.Find("#t-tab-c").GetAttribute("aria-selected"));
        Assert.Equal("t-tab-c", tabs.Find("[role=tabpanel]").GetAttribute("aria-labelledby"));
        // From c, ArrowRight wraps to a; from a, ArrowRight skips b to c; Home goes to a; End goes
        // to c; ArrowLeft from c skips b and gives a. With the click that makes six changes.
        tabs.Find("#t-tab-c").KeyDown(new KeyboardEventArgs { Key = "ArrowRight" });
        tabs.Find("#t-tab-a").KeyDown(new KeyboardEventArgs { Key = "ArrowRight" });
        tabs.Find("#t-tab-c").KeyDown(new KeyboardEventArgs { Key = "Home" });
        tabs.Find("#t-tab-a").KeyDown(new KeyboardEventArgs { Key = "End" });
        tabs.Find("#t-tab-c").KeyDown(new KeyboardEventArgs { Key = "ArrowLeft" });
        Assert.Equal(["c", "a", "c", "a", "c", "a"], changes);
        // Roving tabindex: only the selected tab a is reachable with tabindex 0.
        Assert.Equal("0", tabs.Find("#t-tab-a").GetAttribute("tabindex"));
        // Five focus calls, one per key press; the click moves no focus through script.
        Assert.Equal(["t-tab-a", "t-tab-c", "t-tab-a", "t-tab-c", "t-tab-a"], module.Invocations["focusElement"].Select(i => (string)i.Arguments[0]!));
    }
}
