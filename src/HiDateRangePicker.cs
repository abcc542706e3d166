using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Renders an accessible date-picker pair for LanbeZa.UI.Core.Models.HiDateRange.
/// </summary>
public class HiDateRangePicker : HiFieldBase<HiDateRange>
{
    /// <summary>
    /// Recomputed by ValidateRange on each parameter set and each commit. It drives the error
    /// paragraph even when there is no EditContext.
    /// </summary>
    bool _invalid;
    /// <summary>
    /// Created on the first validation that has an EditContext, then reused, so Clear removes this
    /// component's earlier range message.
    /// </summary>
    ValidationMessageStore? _rangeMessages;
    /// <summary>
    /// Gets or sets the accessible label for the start date input.
    /// </summary>
    [Parameter]
    public string StartLabel { get; set; } = "Start";
    /// <summary>
    /// Gets or sets the accessible label for the end date input.
    /// </summary>
    [Parameter]
    public string EndLabel { get; set; } = "End";
    /// <summary>
    /// Gets or sets the minimum selectable date.
    /// </summary>
    [Parameter]
    public DateOnly? Min { get; set; }
    /// <summary>
    /// Gets or sets the maximum selectable date.
    /// </summary>
    [Parameter]
    public DateOnly? Max { get; set; }
    /// <summary>
    /// A null Value is treated as a range with both ends empty. Editing one end of an unset range
    /// therefore starts from a new HiDateRange.
    /// </summary>
    HiDateRange Range => Value ?? new HiDateRange();
    /// <summary>
    /// The with-expression copies the current range and replaces one end, leaving the other end
    /// unchanged.
    /// </summary>
    Task StartAsync(DateOnly? value) => CommitAsync(Range with { Start = value });
    Task EndAsync(DateOnly? value) => CommitAsync(Range with { End = value });
    /// <summary>
    /// Order matters: the value is stored, validated and announced to the EditContext before
    /// Changed is invoked, so listeners see up-to-date messages. Disabled or read-only instances
    /// ignore edits.
    /// </summary>
    async Task CommitAsync(HiDateRange value)
    {
        if (Disabled || ReadOnly) return;
        CurrentValue = value; ValidateRange(value); EditContext?.NotifyValidationStateChanged();
        await Changed.InvokeAsync(value);
    }
    void ValidateRange(HiDateRange value)
    {
        // The range is invalid when the start is after the end, when either set end lies outside
        // the inclusive Min/Max, or when Required and either end is missing. Equal start and end
        // is valid, and a missing end is only an error when Required: a comparison with a missing
        // end or bound is false.
        _invalid = value.Start > value.End || value.Start < Min || value.Start > Max || value.End < Min || value.End > Max || Required && (value.Start is null || value.End is null);
        if (EditContext is null) return;
        // Clearing before adding keeps at most one range message for this field across repeated
        // validations.
        _rangeMessages ??= new ValidationMessageStore(EditContext); _rangeMessages.Clear(FieldIdentifier);
        if (_invalid) _rangeMessages.Add(FieldIdentifier, Text("InvalidValue"));
    }
    /// <summary>
    /// Processes the parameters set as part of component lifecycle.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Bounds are checked before validating. ValidateRange then runs so an incoming value that
        // already breaks the rules is flagged before rendering.
        if (Min is not null && Max is not null && Min > Max) throw new ArgumentOutOfRangeException(nameof(Min));
        ValidateRange(Range);
    }
    /// <summary>
    /// A picker removed from a form that stays takes its range message along, so the form can
    /// submit again.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (_rangeMessages is not null) { _rangeMessages.Clear(); EditContext?.NotifyValidationStateChanged(); }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Attempts to parse the value from string.
    /// </summary>
    /// <param name="value">The input value.</param>
    /// <param name="result">The computed result.</param>
    /// <param name="validationErrorMessage">Contextual validation error message responsible for conveying useful feedback about semantic
    /// constraint violations to the user.</param>
    protected override bool TryParseValueFromString(string? value, out HiDateRange result, [NotNullWhen(false)] out string? validationErrorMessage)
    { result = Range; validationErrorMessage = null; return true; }
    /// <summary>
    /// Builds the semantic render output.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "fieldset");
        __builder.AddAttribute(1, "class", "hi-date-range");
        __builder.OpenElement(2, "legend");
        __builder.AddContent(3, Label);
        __builder.CloseElement();
        __builder.AddMarkupContent(4, "\r\n");
        __builder.OpenComponent<HiDatePicker>(5);
        __builder.AddComponentParameter(34, "Localization", Localization);
        // The child Id and Name derive from this component's Id and FieldName, keeping the two
        // inputs distinct and mapped to Start and End.
        __builder.AddComponentParameter(6, "Id", Id + "-start");
        __builder.AddComponentParameter(7, "Name", FieldName + ".Start");
        __builder.AddComponentParameter(8, "Label", StartLabel);
        __builder.AddComponentParameter(9, "Value", Range.Start);
        // Both children get the same Min and Max, so each end is bounded individually. Only the
        // start-after-end rule is enforced here.
        __builder.AddComponentParameter(10, "Min", Min);
        __builder.AddComponentParameter(11, "Max", Max);
        __builder.AddComponentParameter(12, "Disabled", Disabled);
        __builder.AddComponentParameter(13, "ReadOnly", ReadOnly);
        __builder.AddComponentParameter(14, "Required", Required);
        // Child changes go through StartAsync/EndAsync, which merge each edit into the whole range
        // instead of replacing it.
        __builder.AddComponentParameter(15, "Changed", EventCallback.Factory.Create<DateOnly?>(this, StartAsync));
        __builder.CloseComponent();
        __builder.AddMarkupContent(16, "\r\n");
        __builder.OpenComponent<HiDatePicker>(17);
        __builder.AddComponentParameter(35, "Localization", Localization);
        __builder.AddComponentParameter(18, "Id", Id + "-end");
        __builder.AddComponentParameter(19, "Name", FieldName + ".End");
        __builder.AddComponentParameter(20, "Label", EndLabel);
        __builder.AddComponentParameter(21, "Value", Range.End);
        __builder.AddComponentParameter(22, "Min", Min);
        __builder.AddComponentParameter(23, "Max", Max);
        __builder.AddComponentParameter(24, "Disabled", Disabled);
        __builder.AddComponentParameter(25, "ReadOnly", ReadOnly);
        __builder.AddComponentParameter(26, "Required", Required);
        __builder.AddComponentParameter(27, "Changed", EventCallback.Factory.Create<DateOnly?>(this, EndAsync));
        __builder.CloseComponent();
        // Shown when the range rules fail or the base reports messages. The text is the generic
        // message followed by all messages joined with spaces.
        if (_invalid || Messages.Any())
        {
            __builder.OpenElement(28, "p");
            __builder.AddAttribute(29, "role", "alert");
            __builder.AddAttribute(30, "class", "hi-field-errors");
            __builder.AddContent(31, Text("InvalidValue"));
            __builder.AddContent(32, " ");
            __builder.AddContent(33, string.Join(" ", Messages));
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
