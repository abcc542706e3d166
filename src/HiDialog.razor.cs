/*
 * Runs a modal whose open and busy state is mirrored into a JS controller after each render.
 * Actions go through Execute with a lifetime token. Success, or a dismissal from .NET or JS,
 * raises OpenChanged(false) and then Completed. Disposal cancels that token and releases both
 * interop references.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// An accessible reusable modal dialog backed by a native dialog element through JS interop.
/// The JS controller is released when the component is disposed.
/// </summary>
public partial class HiDialog : HiComponentBase
{
    /// <summary>
    /// Cancelled on disposal so a running Execute can stop; the resulting cancellation is
    /// swallowed.
    /// </summary>
    private readonly CancellationTokenSource _lifetime = new();
    /// <summary>
    /// Set while an action runs; together with Busy it blocks further actions and dismissal.
    /// </summary>
    private bool _busy;
    private string? _error;
    private IJSObjectReference? _controller;
    private DotNetObjectReference<HiDialog>? _reference;

    [Parameter]
    public DialogRequest Request { get; set; } = new() { Title = "Dialog" };

    [Parameter]
    public bool Busy { get; set; }

    [Parameter]
    public bool Open { get; set; }

    [Parameter]
    public EventCallback<bool> OpenChanged { get; set; }

    [Parameter]
    public EventCallback<DialogResult> Completed { get; set; }

    [Parameter]
    public Func<HiDialogAction, CancellationToken, Task<bool>>? Execute { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected override void OnParametersSet()
    {
        // Example: nine actions, or two with the id "ok", throw; an empty action list passes.
        if (string.IsNullOrWhiteSpace(Request.Title)
            || Request.Actions.Count > 8
            || Request.Actions.Select(x => x.Id).Distinct().Count()
            != Request.Actions.Count)
        {
            throw new ArgumentException("A title and up to eight unique actions are required.");
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _reference = DotNetObjectReference.Create(this);
            _controller = await (await ModuleAsync()).InvokeAsync<IJSObjectReference>(
                "createDialog", Id, _reference);
        }
        if (_controller != null)
        {
            // Runs after every render, so open or busy changes reach the element.
            await _controller.InvokeVoidAsync("update", Open, _busy || Busy);
        }
    }

    private async Task ActAsync(HiDialogAction action)
    {
        // Ignores clicks when closed or busy, and ignores action ids not in the current request.
        if (_busy || Busy || !Open || !Request.Actions.Any(x => x.Id == action.Id))
            return;
        if (action.Kind == Core.Enums.HiDialogActionKind.Cancel)
        {
            await DismissAsync();
            return;
        }

        _busy = true;
        _error = null;
        try
        {
            // A missing Execute counts as accepted, so the dialog closes at once.
            var accepted = Execute == null
                || await Execute(action, _lifetime.Token);
            if (!accepted)
            {
                _error = Text("ActionFailed");
                return;
            }
            await FinishAsync(action.Id, false);
        }
        catch (OperationCanceledException) when (_lifetime.IsCancellationRequested) { }
        catch (Exception)
        {
            // Other failures keep the dialog open and show ActionFailed.
            _error = Text("ActionFailed");
        }
        finally
        {
            // Runs on every exit, including the early return for a rejected action.
            _busy = false;
        }
    }

    /// <summary>
    /// Called by the JS controller through _reference, as well as from .NET.
    /// </summary>
    [JSInvokable]
    public Task DismissAsync()
    {
        // Dismissal is refused while busy, so closing cannot cut off a running action.
        return _busy || Busy ? Task.CompletedTask : FinishAsync(null, true);
    }

    private async Task FinishAsync(string? actionId, bool cancelled)
    {
        _error = null;
        // The parent hears about the close before it gets the result.
        await OpenChanged.InvokeAsync(false);
        await Completed.InvokeAsync(new DialogResult
        {
            DialogId = Request.Id,
            ActionId = actionId,
            Cancelled = cancelled
        });
    }

    public override async ValueTask DisposeAsync()
    {
        _lifetime.Cancel();
        _lifetime.Dispose();
        if (_controller != null)
        {
            try
            {
                // JSDisconnectedException is ignored because the JS side may already be gone
                // during disposal.
                await _controller.InvokeVoidAsync("dispose");
                await _controller.DisposeAsync();
            }
            catch (JSDisconnectedException) { }
        }
        // The .NET reference is released after the controller, so JS has nothing left to call
        // back.
        _reference?.Dispose();
        await base.DisposeAsync();
    }
}
