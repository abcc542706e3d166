/*
 * Renders a search input that stores its text on every keystroke but debounces its Changed
 * notification. Each input event cancels the previous pending delay through the shared _search
 * token source, so only the last value typed within the interval is reported. Disposal cancels
 * whatever is still pending.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Text-entry search control with optional debounce.</summary>
public class HiSearchField : HiFieldBase<string>
{
    /// <summary>Gets or sets the debounce interval before notifying listeners that search text changed.</summary>
    [Parameter]
    public int DebounceMilliseconds { get; set; } = 300;

    /// <summary>
    /// Holds the token source for the one pending debounce; it is replaced on each input and
    /// cancelled on disposal.
    /// </summary>
    CancellationTokenSource? _search;

    private async Task SearchAsync(ChangeEventArgs args)
    {
        // Input is dropped entirely while the field is disabled or read-only, so neither the value
        // nor any listener changes.
        if (Disabled || ReadOnly) return;
        // The value is committed before the delay, so binding and validation see every keystroke
        // even when its notification is later cancelled.
        CurrentValueAsString = args.Value?.ToString();
        _search?.Cancel(); _search?.Dispose(); CancellationTokenSource source = _search = new();
        try
        {
            // The interval is clamped to 0–2000 ms, so 300 waits 300, 5000 waits 2000 and -50
            // waits 0. Typing "a" then "ab" 100 ms apart cancels the first wait, so Changed fires
            // once, with "ab", 300 ms after the second keystroke.
            await Task.Delay(Math.Clamp(DebounceMilliseconds, 0, 2000), source.Token);
            await Changed.InvokeAsync(CurrentValue);
        }
        catch (OperationCanceledException) when (source.IsCancellationRequested)
        {
            // Only a cancellation of this call's own source is swallowed, which means newer input
            // or disposal superseded it; cancellations raised by listeners still propagate.
            return;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Cancelling here stops a pending delay from notifying listeners after the component is
        // gone.
        if (disposing) { _search?.Cancel(); _search?.Dispose(); }
        base.Dispose(disposing);
    }
    protected override bool TryParseValueFromString(string? value, out string? result, out string? validationErrorMessage)
    {
        // Any string, including null, is accepted unchanged with no validation error.
        result = value; validationErrorMessage = null; return true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(22, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        __builder.AddComponentParameter(5, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(8, "input");
            // Caller attributes go first so that the explicit attributes after them take
            // precedence on a clash.
            __builder2.AddMultipleAttributes(9, SafeAttributes);
            __builder2.AddAttribute(10, "id", Id);
            __builder2.AddAttribute(11, "name", FieldName);
            __builder2.AddAttribute(12, "class", "hi-input " + CssClass);
            __builder2.AddAttribute(13, "disabled", Disabled);
            __builder2.AddAttribute(14, "readonly", ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(18, "type", "search");
            __builder2.AddAttribute(19, "autocomplete", "off");
            __builder2.AddAttribute(20, "value", CurrentValueAsString);
            // oninput fires on every keystroke, which is why SearchAsync debounces.
            __builder2.AddAttribute(21, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, SearchAsync));
            // As Blazor's own binding does, so that a slower render never overwrites newer typing.
            __builder2.SetUpdatesAttributeName("value");
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
