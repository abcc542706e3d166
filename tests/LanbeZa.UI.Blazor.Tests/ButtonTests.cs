/*
 * Renders the button and menu components under bUnit and checks how each one raises its callbacks.
 * The checks work on the real markup: they find elements by tag, role or the data-hi-action
 * attribute, click them, and read back the values that the callbacks stored in local variables.
 * Clipboard copying goes through a JS module set up on the context's JSInterop, and the result
 * that module is told to return decides which status text appears.
 */
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Tests;

public class ButtonTests : BunitContext
{
    /// <summary>
    /// Shared action items. The second is disabled, so the menu checks can show that a disabled
    /// entry never reaches the Selected callback.
    /// </summary>
    private static readonly HiActionItem[] Items = [new() { Id = "edit", Label = "Edit" }, new() { Id = "delete", Label = "Delete", Disabled = true }];

    [Fact]
    public async Task ButtonRunsClickOnceWhileRunning()
    {
        var release = new TaskCompletionSource();
        var clicks = 0;
        // The handler counts the call and then waits on release, so the button stays in its
        // running state until the check completes that task.
        var button = Render<HiButton>(p => p.Add(x => x.Text, "Save").Add(x => x.Click, async (MouseEventArgs _) => { clicks++; await release.Task; }));
        var first = button.Find("button").ClickAsync(new());
        // This second click lands while the first is still waiting. The later assertion of one
        // click means the button ignores clicks while it runs.
        button.Find("button").Click();
        release.SetResult();
        await first;
        Assert.Equal(1, clicks);
        Assert.Equal("/home", Render<HiButton>(p => p.Add(x => x.Text, "Home").Add(x => x.Href, "/home")).Find("a").GetAttribute("href"));
        // A script-scheme Href is not rendered as a link. The button renders a span marked
        // aria-disabled instead of an anchor.
        Assert.Equal("true", Render<HiButton>(p => p.Add(x => x.Text, "Bad").Add(x => x.Href, "javascript:alert(1)")).Find("span").GetAttribute("aria-disabled"));
        var icon = Render<HiIconButton>(p => p.Add(x => x.Label, "Close").Add(x => x.Icon, "/close.svg").Add(x => x.Click, (MouseEventArgs _) => clicks++));
        Assert.Equal("Close", icon.Find("button").GetAttribute("aria-label"));
        icon.Find("button").Click();
        // The icon button adds to the same clicks counter, so two means its own click ran once on
        // top of the first button's.
        Assert.Equal(2, clicks);
        var loading = Render<HiLoadingButton>(p => p.Add(x => x.Text, "Send").Add(x => x.Busy, true));
        // Busy alone disables the loading button and puts loading text in it, with no click
        // needed.
        Assert.True(loading.Find("button").HasAttribute("disabled"));
        Assert.Contains("Loading", loading.Find("button").TextContent);
        string? selected = null;
        var group = Render<HiButtonGroup>(p => p.Add(x => x.Items, [new() { Id = "a", Label = "A" }, new() { Id = "b", Label = "B" }]).Add(x => x.Selected, (string id) => selected = id));
        group.FindAll("button")[1].Click();
        Assert.Equal("b", selected);
    }

    [Fact]
    public void ButtonsRefuseMissingNamesAndForeignTypes()
    {
        // Type accepts only known button types, so "menu" throws. A button with no Text throws as
        // well. An icon button whose Label is only whitespace throws even though it has Text.
        Assert.Throws<ArgumentException>(() => Render<HiButton>(p => p.Add(x => x.Text, "Go").Add(x => x.Type, "menu")));
        Assert.Throws<ArgumentException>(() => Render<HiButton>());
        Assert.Throws<ArgumentException>(() => Render<HiIconButton>(p => p.Add(x => x.Label, " ").Add(x => x.Text, "X")));
    }

    [Fact]
    public void MenusRaiseTheChosenItemId()
    {
        string? chosen = null;
        var menu = Render<HiActionMenu>(p => p.Add(x => x.Label, "More").Add(x => x.Items, Items).Add(x => x.Selected, (string id) => chosen = id));
        // The menu renders no list items until its trigger is clicked.
        Assert.Empty(menu.FindAll("li"));
        menu.Find("button").Click();
        Assert.Equal("true", menu.Find("button").GetAttribute("aria-expanded"));
        Assert.True(menu.Find("[data-hi-action=delete]").HasAttribute("disabled"));
        // Clicking the disabled item leaves chosen null. Only the enabled edit item raises
        // Selected, and choosing it closes the menu again.
        menu.Find("[data-hi-action=delete]").Click();
        Assert.Null(chosen);
        menu.Find("[data-hi-action=edit]").Click();
        Assert.Equal("edit", chosen);
        Assert.Empty(menu.FindAll("li"));
        var split = Render<HiSplitButton>(p => p.Add(x => x.Items, Items).Add(x => x.Selected, (string id) => chosen = "split:" + id));
        // The split button's second button opens its menu. The prefix added in each callback shows
        // which component raised the id.
        split.FindAll("button")[1].Click();
        split.Find("[data-hi-action=edit]").Click();
        Assert.Equal("split:edit", chosen);
        var user = Render<HiUserMenu>(p => p.Add(x => x.User, new UserPresentation { DisplayName = "Ada Lovelace" }).Add(x => x.Options, Items).Add(x => x.Changed, (string id) => chosen = "user:" + id));
        user.Find("button").Click();
        user.Find("[data-hi-action=edit]").Click();
        Assert.Equal("user:edit", chosen);
    }

    [Fact]
    public void BusyOrDisabledMenusIgnoreChoices()
    {
        string? chosen = null;
        var menu = Render<HiDropdownButton>(p => p.Add(x => x.Items, Items).Add(x => x.Selected, (string id) => chosen = id));
        menu.Find("button").Click();
        // Busy is turned on after the menu is already open, so the click on an open item then
        // raises nothing.
        menu.Render(p => p.Add(x => x.Busy, true));
        menu.Find("[data-hi-action=edit]").Click();
        Assert.Null(chosen);
        // With Allowed false, clicking the user menu's trigger opens no list.
        var user = Render<HiUserMenu>(p => p.Add(x => x.Options, Items).Add(x => x.Allowed, false));
        user.Find("button").Click();
        Assert.Empty(user.FindAll("li"));
    }

    [Fact]
    public void CopyShowsTheResultAndRaisesCopied()
    {
        var module = JSInterop.SetupModule(Module.Url);
        // The copyText call for this text answers true at first. The later SetResult(false)
        // changes what the same handler answers for the next click.
        var copy = module.Setup<bool>("copyText", "secret").SetResult(true);
        var results = new List<bool>();
        var cut = Render<HiCopyToClipboard>(p => p.Add(x => x.Text, "secret").Add(x => x.Copied, (bool ok) => results.Add(ok)));
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Equal("Copied", cut.Find("[role=status]").TextContent));
        copy.SetResult(false);
        cut.Find("button").Click();
        cut.WaitForAssertion(() => Assert.Equal("Copy failed", cut.Find("[role=status]").TextContent));
        // Copied receives one value per click, in click order.
        Assert.Equal([true, false], results);
    }
}
