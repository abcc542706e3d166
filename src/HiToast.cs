/*
 * Renders one toast message as an article element containing a title, an optional occurrence
 * count, the message, up to five details, action buttons, an action-failure line and a dismiss
 * button. Pausing combines two inputs: hover, tracked by mouse enter and leave, and focus,
 * reported by the script registered through observeToastFocus calling FocusChangedAsync. Each
 * change of either input reports the combined flag to PauseChanged. Action clicks go through
 * ActionAsync, which blocks a second run of the same action while one is pending. DisposeAsync
 * releases the script observer first and then the .NET reference it used.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Displays one sanitized toast message.</summary>
public class HiToast : HiComponentBase
{
    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Throws if any action has a blank ID or label, or if IDs repeat under ordinal comparison.
        // For example, IDs "a" and "a" give a distinct count of 1 against a count of 2, so it
        // throws. An empty action list passes.
        if (Message.Actions.Any(action => string.IsNullOrWhiteSpace(action.Id) ||
            string.IsNullOrWhiteSpace(action.Label)) ||
            Message.Actions.Select(action => action.Id).Distinct(StringComparer.Ordinal).Count() != Message.Actions.Count)
        {
            throw new ArgumentException("Toast action IDs must be unique and labels nonempty.");
        }
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The focus observer is registered only once, after the first render, when the element
        // with this Id exists in the page.
        if (!firstRender)
        {
            return;
        }

        // Kept in a field so script can call FocusChangedAsync and so DisposeAsync can release the
        // reference.
        _receiver = DotNetObjectReference.Create(this);
        // The returned script handle is kept so DisposeAsync can call its dispose function.
        _focusObserver = await (await ModuleAsync()).InvokeAsync<IJSObjectReference>(
            "observeToastFocus", Id, _receiver);
    }

    [Parameter]
    public ToastMessage Message { get; set; } = null!;
    [Parameter]
    public EventCallback<string> Dismiss { get; set; }
    [Parameter]
    public EventCallback<(string Id, bool Paused)> PauseChanged { get; set; }
    [Parameter]
    public EventCallback<HiToastActionInvocation> ActionRequested { get; set; }

    private string? _failure;
    private readonly HashSet<string> _pending = [];
    private DotNetObjectReference<HiToast>? _receiver;
    private IJSObjectReference? _focusObserver;
    private bool _hover;
    private bool _focus;

    /// <summary>
    /// Pause stays true while either flag holds: if the mouse leaves while focus is still inside,
    /// the reported value stays true.
    /// </summary>
    private Task PauseAsync(bool value)
    {
        _hover = value;
        return PauseChanged.InvokeAsync((Message.Id, _hover || _focus));
    }

    /// <summary>
    /// Called from script with the current focus state; it reports the same combined flag as hover
    /// changes.
    /// </summary>
    [JSInvokable]
    public Task FocusChangedAsync(bool value)
    {
        _focus = value;
        return PauseChanged.InvokeAsync((Message.Id, _hover || _focus));
    }

    /// <summary>
    /// Keydown bubbles from any element inside the article, so Escape anywhere in the toast
    /// dismisses it by message ID; other keys do nothing.
    /// </summary>
    private Task KeyAsync(KeyboardEventArgs args)
        => args.Key == "Escape" ? Dismiss.InvokeAsync(Message.Id) : Task.CompletedTask;

    private async Task ActionAsync(HiToastAction action)
    {
        // Add returns false when the ID is already pending, so a second click during an awaited
        // callback is ignored, as are disabled actions.
        if (action.Disabled || !_pending.Add(action.Id))
        {
            return;
        }

        // Clears the previous failure so only the outcome of the latest attempt is shown.
        _failure = null;
        try
        {
            await ActionRequested.InvokeAsync(new HiToastActionInvocation(Message.Id, action.Id));
        }
        catch (Exception)
        {
            // Any exception from the callback is caught here and shown as the ActionFailed text
            // instead of propagating.
            _failure = Text("ActionFailed");
        }
        finally
        {
            // Runs on success and failure, so the button is enabled again on the next render.
            _pending.Remove(action.Id);
        }
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "article");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", "hi-toast hi-severity-" +
            Message.Severity.ToString().ToLowerInvariant());
        // Error and Validation toasts use role alert; every other severity uses status.
        __builder.AddAttribute(3, "role", Message.Severity is Core.Enums.HiSeverity.Error
            or Core.Enums.HiSeverity.Validation ? "alert" : "status");
        __builder.AddAttribute(4, "aria-atomic", "true");
        __builder.AddAttribute(5, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => PauseAsync(true)));
        __builder.AddAttribute(6, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => PauseAsync(false)));
        __builder.AddAttribute(7, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyAsync));
        __builder.OpenElement(8, "div");
        __builder.AddAttribute(9, "class", "hi-toast-body");
        __builder.OpenElement(10, "strong"); __builder.AddContent(11, Message.Title);
        // The count appears only above 1; a count of 3 renders as ×3 after the title.
        if (Message.OccurrenceCount > 1) { __builder.OpenElement(12, "span"); __builder.AddMarkupContent(13, "×"); __builder.AddContent(14, Message.OccurrenceCount); __builder.CloseElement(); }
        __builder.CloseElement();
        __builder.OpenElement(15, "p"); __builder.AddContent(16, Message.Message); __builder.CloseElement();
        if (Message.Details.Count > 0)
        {
            __builder.OpenElement(17, "ul"); __builder.AddAttribute(18, "class", "hi-toast-details");
            // Only the first five details are listed.
            foreach (var detail in Message.Details.Take(5)) { __builder.OpenElement(19, "li"); __builder.AddContent(20, detail); __builder.CloseElement(); }
            // The rest are summarized by count: with 8 details, five items are listed, followed by
            // a line ending in ": 3".
            __builder.CloseElement(); if (Message.Details.Count > 5) { __builder.OpenElement(21, "p"); __builder.AddContent(22, Text("AdditionalMessages")); __builder.AddContent(23, ": "); __builder.AddContent(24, Message.Details.Count - 5); __builder.CloseElement(); }
        }
        __builder.OpenElement(25, "div"); __builder.AddAttribute(26, "class", "hi-toast-actions");
        foreach (var action in Message.Actions)
        {
            // The button is disabled while its action is pending. SetKey on the action ID keeps
            // each button matched to its action if the list order changes.
            __builder.OpenElement(27, "button"); __builder.AddAttribute(28, "type", "button"); __builder.AddAttribute(29, "class", "hi-button hi-button-secondary"); __builder.AddAttribute(30, "disabled", action.Disabled || _pending.Contains(action.Id)); __builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActionAsync(action))); __builder.SetKey(action.Id); __builder.AddContent(32, action.Label); __builder.CloseElement();
        }
        __builder.CloseElement();
        if (_failure is not null) { __builder.OpenElement(33, "p"); __builder.AddAttribute(34, "role", "alert"); __builder.AddContent(35, _failure); __builder.CloseElement(); }
        __builder.CloseElement();
        __builder.OpenElement(36, "button"); __builder.AddAttribute(37, "class", "hi-button hi-button-secondary"); __builder.AddAttribute(38, "type", "button"); __builder.AddAttribute(39, "aria-label", Text("Dismiss")); __builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Dismiss.InvokeAsync(Message.Id))); __builder.AddMarkupContent(41, "×"); __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <inheritdoc />
    public override async ValueTask DisposeAsync()
    {
        if (_focusObserver is not null)
        {
            // A JSDisconnectedException means the script side is already gone, so it is ignored
            // and disposal continues.
            try { await _focusObserver.InvokeVoidAsync("dispose"); await _focusObserver.DisposeAsync(); }
            catch (JSDisconnectedException) { }
        }

        _receiver?.Dispose();
        await base.DisposeAsync();
    }
}
