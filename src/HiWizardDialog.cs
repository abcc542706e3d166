/*
 * Runs a multi-step wizard inside a HiDialog, with the parent owning both the open state and the
 * selected step through OpenChanged and Changed. Next validates the current step with the optional
 * ValidateStep delegate. It then either asks the parent to advance or, on the last step, raises
 * Completed and requests closing. A generation counter and a cancellation source, shared by
 * NextAsync, OnParametersSet and DisposeAsync, let closing or disposal cancel a running validation
 * and discard its result.
 */
using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;

public class HiWizardDialog : HiComponentBase
{
    [Parameter] public bool Open { get; set; }
    [Parameter] public EventCallback<bool> OpenChanged { get; set; }
    [Parameter] public DialogRequest Request { get; set; } = new() { Title = "Wizard" };
    [Parameter] public IReadOnlyList<HiWizardStep> Steps { get; set; } = [];
    [Parameter] public int SelectedIndex { get; set; }
    [Parameter] public EventCallback<int> Changed { get; set; }
    [Parameter] public Func<int, CancellationToken, Task<bool>>? ValidateStep { get; set; }
    [Parameter] public EventCallback Completed { get; set; }
    [Parameter] public RenderFragment<HiWizardStep>? StepContent { get; set; }
    /// <summary>
    /// _busy covers a running Next; _error shows the invalid-value alert after a validation that
    /// fails or throws.
    /// </summary>
    private bool _busy, _error;
    private CancellationTokenSource? _operation;
    /// <summary>
    /// Incremented by each Next, by closing and by disposal; a Next whose captured value no longer
    /// matches has been superseded and must not change the flags.
    /// </summary>
    private int _generation;

    protected override void OnParametersSet()
    {
        // Requires at most twenty steps, distinct Ids under default equality, and an index inside
        // the list; with no steps, any nonnegative index passes.
        if (Steps.Count > 20 || Steps.Select(x => x.Id).Distinct().Count() != Steps.Count || SelectedIndex < 0 || (Steps.Count > 0 && SelectedIndex >= Steps.Count)) { throw new ArgumentException("Up to twenty unique steps and a valid index are required."); }
        // Closing cancels any running validation and resets the flags; the higher generation makes
        // that NextAsync skip its own updates.
        if (!Open) { _generation++; _operation?.Cancel(); _busy = false; _error = false; }
    }

    /// <summary>
    /// Moves back one step only through the parent's Changed callback, and does nothing while
    /// closed, busy or on the first step.
    /// </summary>
    private Task PreviousAsync() => Open && !_busy && SelectedIndex > 0 ? Changed.InvokeAsync(SelectedIndex - 1) : Task.CompletedTask;

    private async Task NextAsync()
    {
        if (!Open || _busy || Steps.Count == 0) { return; }
        // The index and generation are captured before awaiting so the result can be checked
        // against the state afterwards.
        _busy = true; _error = false; var index = SelectedIndex; var generation = ++_generation;
        using var operation = new CancellationTokenSource(); _operation = operation;
        try
        {
            var valid = ValidateStep is null || await ValidateStep(index, operation.Token);
            // The result is dropped if another Next or a close raised the generation, the token
            // was cancelled, or the parent changed the step in the meantime.
            if (generation != _generation || operation.IsCancellationRequested || index != SelectedIndex) { return; }
            if (!valid) { _error = true; return; }
            // For example, with three steps, index 1 asks for 2, while index 2 raises Completed
            // and then OpenChanged(false).
            if (SelectedIndex < Steps.Count - 1) { await Changed.InvokeAsync(SelectedIndex + 1); }
            else { await Completed.InvokeAsync(); await OpenChanged.InvokeAsync(false); }
        }
        catch (OperationCanceledException) when (operation.IsCancellationRequested) { }
        catch (Exception) { if (generation == _generation) { _error = true; } }
        finally
        {
            // Clears the shared source only if it still belongs to this call, and clears busy only
            // if no newer operation or close has taken over.
            if (ReferenceEquals(_operation, operation)) { _operation = null; }
            if (generation == _generation) { _busy = false; }
        }
    }

    public override async ValueTask DisposeAsync()
    {
        // Raising the generation and cancelling make a running NextAsync end without changing any
        // state.
        _generation++;
        _operation?.Cancel();
        await base.DisposeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiDialog>(0);
        __builder.AddComponentParameter(1, "Id", Id);
        __builder.AddComponentParameter(2, "Class", "hi-wizard-dialog " + Class);
        // The request is copied with no actions because the wizard renders its own Previous and
        // Next buttons in the content.
        __builder.AddComponentParameter(3, "Request", Request with { Actions = Array.Empty<HiDialogAction>() });
        __builder.AddComponentParameter(4, "Open", Open);
        __builder.AddComponentParameter(5, "OpenChanged", OpenChanged);
        __builder.AddComponentParameter(6, "Busy", _busy);
        __builder.AddComponentParameter(7, "Localization", Localization);
        __builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(9, "ol");
            __builder2.AddAttribute(10, "class", "hi-wizard-steps");
            for (var i = 0; i < Steps.Count; i++)
            {
                __builder2.OpenElement(11, "li");
                // Null removes the attribute, so only the selected step is marked.
                __builder2.AddAttribute(12, "aria-current", i == SelectedIndex ? "step" : null);
                __builder2.AddContent(13, Steps[i].Label);
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
            if (Steps.Count > 0) { __builder2.AddContent(14, StepContent?.Invoke(Steps[SelectedIndex])); }
            if (_error)
            {
                __builder2.OpenElement(15, "p");
                __builder2.AddAttribute(16, "role", "alert");
                __builder2.AddContent(17, Text("InvalidValue"));
                __builder2.CloseElement();
            }
            __builder2.OpenElement(18, "div");
            __builder2.AddAttribute(19, "class", "hi-dialog-actions");
            __builder2.OpenComponent<HiButton>(20);
            __builder2.AddComponentParameter(30, "Localization", Localization);
            __builder2.AddComponentParameter(21, "Text", Text("Previous"));
            __builder2.AddComponentParameter(22, "Disabled", _busy || SelectedIndex == 0);
            __builder2.AddComponentParameter(23, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousAsync));
            __builder2.CloseComponent();
            __builder2.OpenComponent<HiButton>(24);
            __builder2.AddComponentParameter(31, "Localization", Localization);
            // The last step shows Confirm instead of Next. This button is disabled only when there
            // are no steps, and it shows progress through Busy.
            __builder2.AddComponentParameter(25, "Text", SelectedIndex == Steps.Count - 1 ? Text("Confirm") : Text("Next"));
            __builder2.AddComponentParameter(26, "Busy", _busy);
            __builder2.AddComponentParameter(27, "Disabled", Steps.Count == 0);
            __builder2.AddComponentParameter(28, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, NextAsync));
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
