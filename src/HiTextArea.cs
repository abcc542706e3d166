/*
 * Renders a multi-line text field inside HiFormField with an optional character counter. A limit
 * overrun is reported in the field's own error list and, when a form EditContext exists, through a
 * validation message store that this component owns. OnParametersSet creates that store once,
 * subscribes ValidateCounter to the form's validation requests and reruns it on every parameter
 * change; Dispose undoes all three. Typed text reaches ChangeAsync either on each input event or
 * on change, as UpdateOnInput chooses. The _composing flag holds back commits during IME
 * composition until EndCompositionAsync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LanbeZa.UI.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Represents a textarea input with optional character count.
/// </summary>
public class HiTextArea : HiFieldBase<string>
{
    /// <summary>
    /// Created at most once, on the first parameter set that sees an EditContext; while it is null
    /// there is no form, so counter errors appear only through CounterMessages.
    /// </summary>
    private ValidationMessageStore? _counterValidation;
    /// <summary>
    /// True between compositionstart and compositionend; while it is set, neither input nor change
    /// events commit a value.
    /// </summary>
    private bool _composing;
    /// <summary>
    /// Latest raw text from any input event, kept so EndCompositionAsync can commit what the
    /// composition produced.
    /// </summary>
    private string? _compositionValue;

    /// <summary>
    /// Gets or sets the rows parameter.
    /// </summary>
    [Parameter]
    public int Rows { get; set; } = 4;

    /// <summary>
    /// Gets or sets the character count parameter.
    /// </summary>
    [Parameter]
    public int? CharacterCount { get; set; }

    /// <summary>
    /// Gets or sets the character limit parameter.
    /// </summary>
    [Parameter]
    public int? CharacterLimit { get; set; }

    /// <summary>
    /// Gets or sets the warning ratio parameter.
    /// </summary>
    [Parameter]
    public decimal WarningRatio { get; set; } = 0.9m;

    /// <summary>
    /// Gets or sets the update on input parameter.
    /// </summary>
    [Parameter]
    public bool UpdateOnInput { get; set; }

    private string CounterState => HiCharacterCounter.State(CharacterCount, CharacterLimit, WarningRatio);

    /// <summary>
    /// Distinct keeps the limit message from appearing twice if Messages already holds the same
    /// text.
    /// </summary>
    private IEnumerable<string> CounterMessages => Messages.Concat(CounterState == "error"
            ? [Text("CharacterLimitExceeded")]
            : Array.Empty<string>()).Distinct();

    /// <summary>
    /// string.Join writes null entries as empty strings, so missing parts leave extra spaces: with
    /// no hint, no errors, a count shown and id "n", the result is "  n-counter".
    /// </summary>
    private string CounterDescriptions => string.Join(" ", Hint is null ? null : Id + "-hint", CounterMessages.Any() ? Id + "-errors" : null, CharacterCount is null ? null : Id + "-counter");

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Reads the state and discards it, so any exception HiCharacterCounter.State throws for
        // these inputs is raised while parameters are set rather than during rendering.
        _ = CounterState;
        if (EditContext is null)
        {
            return;
        }

        // Guarded so the store and the event subscription are made once; a second subscription
        // would run ValidateCounter twice per validation request.
        if (_counterValidation is null)
        {
            _counterValidation = new ValidationMessageStore(EditContext);
            EditContext.OnValidationRequested += ValidateCounter;
        }

        // Also runs now, so a changed CharacterCount updates the form's messages at once instead
        // of waiting for the next validation request.
        ValidateCounter(this, new ValidationRequestedEventArgs());
    }

    private void ValidateCounter(object? sender, ValidationRequestedEventArgs args)
    {
        // Clearing this field's entries in this store first keeps repeated runs from piling up
        // copies of the message, and drops it once the count is back within the limit.
        _counterValidation?.Clear(FieldIdentifier);
        if (CounterState == "error")
        {
            _counterValidation?.Add(FieldIdentifier, Text("CharacterLimitExceeded"));
        }

        // Lets form listeners reread the messages after the store changed.
        EditContext?.NotifyValidationStateChanged();
    }

    private void StartComposition() => _composing = true;

    /// <summary>
    /// Records every input value, even during composition, but commits it only in input mode and
    /// outside composition.
    /// </summary>
    private Task InputAsync(ChangeEventArgs args)
    {
        _compositionValue = args.Value?.ToString();
        return UpdateOnInput && !_composing ? ChangeAsync(args) : Task.CompletedTask;
    }

    /// <summary>
    /// In input mode InputAsync has already committed the value, so change is skipped there to
    /// avoid a second commit.
    /// </summary>
    private Task ChangeTextAsync(ChangeEventArgs args) => !UpdateOnInput && !_composing ? ChangeAsync(args) : Task.CompletedTask;

    /// <summary>
    /// Example: with UpdateOnInput on, IME typing fires input events that are only recorded, and at
    /// compositionend the last recorded text is committed. With it off, nothing is committed here;
    /// the next change event commits it, now that _composing is false.
    /// </summary>
    private Task EndCompositionAsync()
    {
        _composing = false;
        return UpdateOnInput ? ChangeAsync(new ChangeEventArgs { Value = _compositionValue }) : Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // Unsubscribes so the EditContext stops calling into a disposed component, then clears
        // this store and notifies, so the form stops showing a limit error for a field that is
        // gone.
        if (disposing && EditContext is not null)
        {
            EditContext.OnValidationRequested -= ValidateCounter;
            _counterValidation?.Clear();
            EditContext.NotifyValidationStateChanged();
        }

        base.Dispose(disposing);
    }

    /// <inheritdoc />
    protected override bool TryParseValueFromString(string? value, out string? result, [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Text needs no conversion: the raw string, null included, is accepted unchanged and
        // parsing never fails.
        result = value;
        validationErrorMessage = null;
        return true;
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(36, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        // CounterMessages rather than Messages, so the limit error shows even without an
        // EditContext.
        __builder.AddComponentParameter(5, "Errors", CounterMessages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(8, "textarea");
            __builder2.AddMultipleAttributes(9, SafeAttributes);
            __builder2.AddAttribute(10, "id", Id);
            __builder2.AddAttribute(11, "name", FieldName);
            __builder2.AddAttribute(12, "class", "hi-input " + CssClass);
            __builder2.AddAttribute(13, "disabled", Disabled);
            __builder2.AddAttribute(14, "readonly", ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            // bool.ToString gives "True" or "False"; lowercasing yields the "true" or "false"
            // token that ARIA expects.
            __builder2.AddAttribute(16, "aria-invalid", CounterMessages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", CounterDescriptions);
            __builder2.AddAttribute(18, "rows", Rows);
            __builder2.AddAttribute(19, "value", CurrentValueAsString);
            __builder2.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeTextAsync));
            __builder2.AddAttribute(21, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, InputAsync));
            // As Blazor's own binding does, so that a slower render never overwrites newer typing.
            __builder2.SetUpdatesAttributeName("value");
            __builder2.AddAttribute(22, "oncompositionstart", EventCallback.Factory.Create(this, StartComposition));
            __builder2.AddAttribute(23, "oncompositionend", EventCallback.Factory.Create(this, EndCompositionAsync));
            __builder2.AddContent(24, CurrentValueAsString);
            __builder2.CloseElement();
            if (CharacterCount.HasValue)
            {
                __builder2.OpenElement(25, "span");
                __builder2.AddAttribute(26, "id", Id + "-counter");
                // CounterState becomes a class suffix, for example "hi-count-warning".
                __builder2.AddAttribute(27, "class", "hi-character-count hi-count-" + CounterState);
                __builder2.AddContent(28, CharacterCount);
                if (CharacterLimit.HasValue)
                {
                    __builder2.AddContent(29, " / ");
                    __builder2.AddContent(30, CharacterLimit);
                }
                __builder2.CloseElement();
                __builder2.AddMarkupContent(31, "\r\n    ");
                __builder2.OpenElement(32, "span");
                __builder2.AddAttribute(33, "class", "hi-visually-hidden");
                __builder2.AddAttribute(34, "role", "status");
                // A role=status region announces a localized summary of the counter state. Without
                // a limit there is nothing to compare against, so it stays empty.
                __builder2.AddContent(35, !CharacterLimit.HasValue ? string.Empty : Text(CounterState == "error" ? "CharacterLimitExceeded" : CounterState == "warning" ? "CharacterLimitNear" : "CharacterLimitWithin"));
                __builder2.CloseElement();
            }
        }));
        __builder.CloseComponent();
    }
}
