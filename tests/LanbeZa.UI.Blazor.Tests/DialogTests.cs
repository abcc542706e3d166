/*
 * Tests the dialog components and the dialog service host with bUnit, using a mocked JavaScript
 * module whose createDialog call returns a controller that records its calls. Each test renders a
 * component with callbacks that collect results. It clicks buttons found by their action attribute
 * or their text, then checks the recorded results, the alerts and the interop calls. The last test
 * queues two requests on a HiDialogService and checks that the host shows them one at a time. It
 * also checks that the request still waiting is cancelled when the components are disposed.
 */
using LanbeZa.UI.Core.Services;

namespace LanbeZa.UI.Blazor.Tests;

public class DialogTests : BunitContext
{
    [Fact]
    public async Task DialogsRunActionsRefuseAndDismiss()
    {
        var module = JSInterop.SetupModule(Module.Url);
        var controller = module.SetupModule("createDialog", _ => true);
        // Loose mode lets the controller answer calls that were not set up, such as anything
        // besides the recorded update.
        controller.Mode = JSRuntimeMode.Loose;
        var results = new List<DialogResult>();
        var accept = false;
        var request = new DialogRequest { Title = "Save?", Actions = [new() { Id = "save", Label = "Save", Kind = HiDialogActionKind.Primary }, new() { Id = "no", Label = "No", Kind = HiDialogActionKind.Cancel }] };
        var dialog = Render<HiDialog>(p => p.Add(x => x.Request, request).Add(x => x.Open, true)
            .Add(x => x.Execute, (_, _) => Task.FromResult(accept)).Add(x => x.Completed, r => results.Add(r)));
        // createDialog receives the component's Id as its first argument.
        Assert.Equal(dialog.Instance.Id, module.Invocations["createDialog"].Single().Arguments[0]);
        Assert.Equal([true, false], controller.Invocations["update"].Last().Arguments);
        Assert.Equal(2, dialog.FindAll("button").Count);
        dialog.Find("[data-hi-dialog-action=save]").Click();
        // Execute returns false at first, so Save shows the failed-action alert and nothing
        // completes.
        Assert.Equal(CoreText.ActionFailed, dialog.Find("[role=alert]").TextContent);
        Assert.Empty(results);
        accept = true;
        dialog.Find("[data-hi-dialog-action=save]").Click();
        dialog.Find("[data-hi-dialog-action=no]").Click();
        await dialog.InvokeAsync(() => dialog.Instance.DismissAsync());
        // The results are the accepted save, then a cancel from the No button and one from
        // DismissAsync. Neither cancel carries an action id.
        Assert.Equal([("save", false), (null, true), (null, true)], results.Select(r => (r.ActionId, r.Cancelled)));
        Assert.All(results, r => Assert.Equal(request.Id, r.DialogId));

        DialogResult? confirmed = null;
        var confirm = Render<HiConfirmDialog>(p => p.Add(x => x.Open, true).Add(x => x.Completed, r => confirmed = r));
        // With no request given, the confirm dialog offers Cancel and then Confirm, and the
        // information dialog offers only Close.
        Assert.Equal(["Cancel", "Confirm"], confirm.FindAll("button").Select(b => b.TextContent));
        confirm.Find("[data-hi-dialog-action=cancel]").Click();
        Assert.True(confirmed!.Cancelled);
        Assert.Equal(["Close"], Render<HiInformationDialog>(p => p.Add(x => x.Open, true)).FindAll("button").Select(b => b.TextContent));

        var closed = new List<bool>();
        var drawer = Render<HiDrawer>(p => p.Add(x => x.Open, true).Add(x => x.Position, "start").Add(x => x.OpenChanged, v => closed.Add(v)).Add(x => x.Changed, v => closed.Add(v)));
        Assert.Contains("hi-drawer-start", drawer.Find("dialog").ClassName);
        drawer.Find("button").Click();
        // The drawer's close button raises both OpenChanged and Changed with false.
        Assert.Equal([false, false], closed);
    }

    [Fact]
    public void DialogIgnoresActionsWhileBusyOrClosedAndRefusesBadRequests()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var results = 0;
        var request = new DialogRequest { Title = "T", Actions = [new() { Id = "ok", Label = "OK" }] };
        var dialog = Render<HiDialog>(p => p.Add(x => x.Request, request).Add(x => x.Open, true).Add(x => x.Busy, true).Add(x => x.Completed, _ => results++));
        // Clicks while Busy are ignored. After the re-render to closed and not busy, a click is
        // still ignored because the dialog is closed.
        foreach (var button in dialog.FindAll("button")) button.Click();
        dialog.Render(p => p.Add(x => x.Busy, false).Add(x => x.Open, false));
        dialog.Find("[data-hi-dialog-action=ok]").Click();
        Assert.Equal(0, results);
        // Duplicate action ids, a blank title and an unknown drawer position each throw
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => Render<HiDialog>(p => p.Add(x => x.Request, request with { Actions = [.. request.Actions, .. request.Actions] })));
        Assert.Throws<ArgumentException>(() => Render<HiDialog>(p => p.Add(x => x.Request, request with { Title = " " })));
        Assert.Throws<ArgumentException>(() => Render<HiDrawer>(p => p.Add(x => x.Position, "left")));
    }

    [Fact]
    public void WizardValidatesStepsAndCompletes()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var valid = false;
        var moves = new List<int>();
        var events = new List<string>();
        var wizard = Render<HiWizardDialog>(p => p.Add(x => x.Open, true).Add(x => x.Steps, [new() { Id = "a", Label = "A" }, new() { Id = "b", Label = "B" }])
            .Add(x => x.ValidateStep, (_, _) => Task.FromResult(valid)).Add(x => x.Changed, i => moves.Add(i))
            .Add(x => x.Completed, () => events.Add("completed")).Add(x => x.OpenChanged, o => events.Add($"open {o}"))
            .Add(x => x.StepContent, step => b => b.AddContent(0, "Step " + step.Label)));
        Assert.Contains("Step A", wizard.Markup);
        // ValidateStep returns false, so Next shows the invalid-value alert and raises no Changed.
        Click(wizard, "Next");
        Assert.Equal(CoreText.InvalidValue, wizard.Find("[role=alert]").TextContent);
        Assert.Empty(moves);
        valid = true;
        Click(wizard, "Next");
        // The test passes the index reported by Changed back in as SelectedIndex, and the step
        // list then marks B as current.
        wizard.Render(p => p.Add(x => x.SelectedIndex, 1));
        Assert.Equal("B", wizard.Find("[aria-current=step]").TextContent);
        Click(wizard, "Previous");
        // On the last step, Confirm raises Completed and then reports the dialog closing through
        // OpenChanged.
        Click(wizard, "Confirm");
        Assert.Equal([1, 0], moves);
        Assert.Equal(["completed", "open False"], events);
    }

    [Fact]
    public async Task DialogHostShowsTheServiceQueue()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var service = new HiDialogService();
        // The host renders its child content outside any dialog, and renders no dialog while the
        // queue is empty.
        var host = Render<HiDialogHost>(p => p.Add(x => x.Service, service).AddChildContent("<main>App</main>"));
        Assert.Empty(host.FindAll("dialog"));
        Assert.Equal("App", host.Find("main").TextContent);
        var first = service.ShowAsync(new DialogRequest { Title = "First", Actions = [new() { Id = "confirm", Label = "Confirm" }] });
        var second = service.ShowAsync(new DialogRequest { Title = "Second" });
        // The first request shows after rendering catches up, so the assertion is retried. The
        // second request waits behind it.
        host.WaitForAssertion(() => Assert.Equal("First", host.Find("h2").TextContent));
        Assert.Empty(host.FindAll("dialog main"));
        Assert.Equal("App", host.Find("main").TextContent);
        host.Find("[data-hi-dialog-action=confirm]").Click();
        // Confirming completes the first task with that action id and without cancelling.
        Assert.Equal(("confirm", false), ((await first).ActionId, (await first).Cancelled));
        host.WaitForAssertion(() => Assert.Equal("Second", host.Find("h2").TextContent));
        Assert.False(second.IsCompleted);
        // Disposing the host while the second request is shown completes that request as
        // cancelled.
        await DisposeComponentsAsync();
        Assert.True((await second).Cancelled);
    }

    private static void Click(IRenderedComponent<HiWizardDialog> cut, string text) => cut.FindAll("button").Single(b => b.TextContent == text).Click();
}
