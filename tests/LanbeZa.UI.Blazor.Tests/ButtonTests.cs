using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Tests;

public class ButtonTests : BunitContext
{
    // Job 1
    [Fact]
    public async Task ButtonRunsClickOnceWhileRunning()
    {
        var release = new TaskCompletionSource();
        var clicks = 0;
        var button = Render<HiButton>(p => p.Add(x => x.Text, "Save").Add(x => x.Click, async (MouseEventArgs _) => { clicks++; await release.Task; }));
        var first = button.Find("button").ClickAsync(new());
        button.Find("button").Click();
        release.SetResult();
        await first;
        Assert.Equal(1, clicks);
        Assert.Equal("/home", Render<HiButton>(p => p.Add(x => x.Text, "Home").Add(x => x.Href, "/home")).Find("a").GetAttribute("href"));
        Assert.Equal("true", Render<HiButton>(p => p.Add(x => x.Text, "Bad").Add(x => x.Href, "javascript:alert(1)")).Find("span").GetAttribute("aria-disabled"));
    }
}
