/*
 * Checks popover and tooltip open state. The module's createPopover returns a controller object,
 * mocked as a module so that its update calls can be read back. The tooltip shows and hides
 * through its hidden attribute on hover, Escape, click and dismiss.
 */
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Tests;

public class PopoverTests : BunitContext
{
    [Fact]
    public async Task PopoverFollowsOpenAndTooltipShowsAndHides()
    {
        var module = JSInterop.SetupModule(Module.Url);
        // createPopover returns a script object reference; mocking it as a module makes its
        // "update" invocations visible.
        var controller = module.SetupModule("createPopover", _ => true);
        // Loose mode on both mocks lets calls with no setup, such as update and observeDismiss,
        // return defaults.
        controller.Mode = module.Mode = JSRuntimeMode.Loose;
        var toggled = new List<bool>();
        var popover = Render<HiPopover>(p => p.Add(x => x.Trigger, "More").Add(x => x.Placement, "top").Add(x => x.OpenChanged, o => toggled.Add(o)).AddChildContent("Body"));
        // The button's popovertarget is the wrapper id plus "-content".
        Assert.Equal(popover.Find("div").Id + "-content", popover.Find("button").GetAttribute("popovertarget"));
        // The argument at index 1 is skipped; the rest are the popover id and its placement.
        Assert.Equal([popover.Instance.Id, "top"], module.Invocations["createPopover"].Single().Arguments.Where((_, i) => i != 1));
        popover.Render(p => p.Add(x => x.Open, true));
        // update(false) runs at first render and update(true) after Open is set.
        Assert.Equal([false, true], controller.Invocations["update"].Select(i => i.Arguments[0]));
        // A toggle reported from the browser as closed raises OpenChanged once with false.
        await popover.InvokeAsync(() => popover.Instance.ToggledAsync(false));
        Assert.Equal([false], toggled);

        var tooltip = Render<HiTooltip>(p => p.Add(x => x.Trigger, "?").Add(x => x.Content, "Help"));
        var tip = () => tooltip.Find("[role=tooltip]");
        Assert.Equal(tip().Id, tooltip.Find("button").GetAttribute("aria-describedby"));
        Assert.True(tip().HasAttribute("hidden"));
        tooltip.Find("span").MouseEnter();
        Assert.False(tip().HasAttribute("hidden"));
        tooltip.Find("span").KeyDown(new KeyboardEventArgs { Key = "Escape" });
        Assert.True(tip().HasAttribute("hidden"));
        tooltip.Find("button").Click();
        Assert.False(tip().HasAttribute("hidden"));
        await tooltip.Instance.DismissAsync();
        Assert.True(tip().HasAttribute("hidden"));
        // The tooltip registers observeDismiss once, with its own id.
        Assert.Equal(tooltip.Instance.Id, module.Invocations["observeDismiss"].Single().Arguments[0]);
    }
}
