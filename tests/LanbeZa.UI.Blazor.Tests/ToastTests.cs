/*
 * Drives a HiToastService through a HiToastHost with AdvanceTimers off, so time moves only when
 * Advance is called. The first test covers merging of repeated ids, an action and dismissal, focus
 * that pauses expiry, and overflow past the visible limit. The second renders a single HiToast to
 * check a failing action, the Escape key, and duplicate action ids.
 */
using LanbeZa.UI.Core.Services;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Tests;

public class ToastTests : BunitContext
{
    [Fact]
    public async Task ToastHostShowsRepeatsPausesExpiresAndOverflows()
    {
        var module = JSInterop.SetupModule(Module.Url);
        module.Mode = JSRuntimeMode.Loose;
        var service = new HiToastService();
        var invoked = new List<HiToastActionInvocation>();
        // With AdvanceTimers false the host does not drive the clock; service.Advance does.
        var host = Render<HiToastHost>(p => p.Add(x => x.Service, service).Add(x => x.AdvanceTimers, false).Add(x => x.ActionRequested, a => invoked.Add(a)));
        var saved = new ToastMessage { Id = "saved", Title = "Saved", Actions = [new() { Id = "undo", Label = "Undo" }] };
        service.Show(saved);
        // Showing the same id twice merges into one toast with a ×2 counter.
        service.Show(saved);
        // WaitForAssertion is used because Show re-renders the host through the dispatcher.
        host.WaitForAssertion(() => Assert.Equal("Saved×2", host.Find("article strong").TextContent));
        Assert.Equal("saved", Assert.Single(host.FindComponents<HiToast>()).Instance.Message.Id);
        // The host registers observeToastFocus with the toast's article id.
        Assert.Equal(host.Find("article").Id, module.Invocations["observeToastFocus"].Single().Arguments[0]);
        host.Find(".hi-toast-actions button").Click();
        Assert.Equal(new HiToastActionInvocation("saved", "undo"), invoked.Single());
        host.Find($"button[aria-label='{CoreText.Dismiss}']").Click();
        Assert.Empty(host.FindAll("article"));

        service.Show(new() { Id = "kept", Title = "Kept" });
        service.Show(new() { Id = "gone", Title = "Gone" });
        host.WaitForAssertion(() => Assert.Equal(2, host.FindAll("article").Count));
        // Focusing "kept" pauses it, so advancing one full Lifetime expires only "gone".
        await host.InvokeAsync(() => host.FindComponents<HiToast>()[0].Instance.FocusChangedAsync(true));
        service.Advance(HiToastService.Lifetime);
        host.WaitForAssertion(() => Assert.Equal(["Kept"], host.FindAll("article strong").Select(e => e.TextContent)));
        // Four more toasts with "kept" make five; the host shows three and reports 2 in overflow.
        for (var i = 0; i < 4; i++) service.Show(new() { Title = $"T{i}" });
        host.WaitForAssertion(() => Assert.Equal($"{CoreText.AdditionalMessages}: 2", host.Find(".hi-toast-overflow").TextContent));
        Assert.Equal(3, host.FindAll("article").Count);
    }

    [Fact]
    public void ToastReportsAFailedActionDismissesOnEscapeAndRefusesDuplicateActions()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var dismissed = new List<string>();
        var message = new ToastMessage { Id = "t", Message = "Hi", Actions = [new() { Id = "retry", Label = "Retry" }] };
        var toast = Render<HiToast>(p => p.Add(x => x.Message, message).Add(x => x.Dismiss, id => dismissed.Add(id))
            .Add(x => x.ActionRequested, _ => throw new InvalidOperationException("secret")));
        toast.Find(".hi-toast-actions button").Click();
        // The exception text is not shown; the ActionFailed text appears instead.
        Assert.Equal(CoreText.ActionFailed, toast.Find("[role=alert]").TextContent);
        toast.Find("article").KeyDown(new KeyboardEventArgs { Key = "Escape" });
        Assert.Equal(["t"], dismissed);
        // Repeating the action list gives duplicate action ids, which throws.
        Assert.Throws<ArgumentException>(() => Render<HiToast>(p => p.Add(x => x.Message, message with { Actions = [.. message.Actions, .. message.Actions] })));
    }
}
