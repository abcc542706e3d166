using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Renders an accessible date picker.
/// </summary>
public class HiDatePicker : HiFieldBase<DateOnly?>
{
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
    /// Formats the value as a string.
    /// </summary>
    /// <param name="value">The input value.</param>
    protected override string? FormatValueAsString(DateOnly? value)
    {
        // The invariant yyyy-MM-dd form is the layout a type="date" input uses.
        // TryParseValueFromString reads back the same layout, so the two formats must stay
        // identical.
        return value?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Attempts to parse the value from string.
    /// </summary>
    /// <param name="value">The input value.</param>
    /// <param name="result">The computed result.</param>
    /// <param name="validationErrorMessage">Contextual validation error message responsible for conveying useful feedback about semantic
    /// constraint violations to the user.</param>
    protected override bool TryParseValueFromString(string? value, out DateOnly? result, [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Both outputs are set first so every return path leaves them defined.
        result = null;
        validationErrorMessage = null;
        if (string.IsNullOrWhiteSpace(value))
        {
            // An empty or whitespace string counts as a valid "no date" and yields null with no
            // error.
            return true;
        }
        // Exact parsing rejects any other layout or culture-specific form. Min and Max are
        // inclusive, and a null bound imposes no limit.
        if (DateOnly.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed) && (Min is null || parsed >= Min.Value) && (Max is null || parsed <= Max.Value))
        {
            result = parsed; return true;
        }
        // A well-formed date outside the bounds gets the same message as unparseable text.
        validationErrorMessage = Text("InvalidValue");
        return false;
    }
    /// <summary>
    /// Processes the parameters set as part of component lifecycle.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // This runs on every parameter update. Equal Min and Max is allowed and leaves exactly one
        // selectable date.
        if (Min is not null && Max is not null && Min > Max)
        {
            throw new ArgumentException("Minimum must not exceed maximum.");
        }
    }
    /// <summary>
    /// Builds the semantic render output.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(23, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        __builder.AddComponentParameter(5, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(8, "input");
            __builder2.AddMultipleAttributes(9, SafeAttributes);
            __builder2.AddAttribute(10, "id", Id);
            __builder2.AddAttribute(11, "name", FieldName);
            __builder2.AddAttribute(12, "class", "hi-input " + CssClass);
            __builder2.AddAttribute(13, "disabled", Disabled);
            __builder2.AddAttribute(14, "readonly", ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            // Lowercased because bool.ToString gives "True"/"False", while aria-invalid expects
            // "true"/"false".
            __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(18, "type", "date");
            // The bounds use the same invariant format so the browser's picker limits match the
            // check in TryParseValueFromString.
            __builder2.AddAttribute(19, "min", Min is null ? null : Min.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            __builder2.AddAttribute(20, "max", Max is null ? null : Max.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            __builder2.AddAttribute(21, "value", CurrentValueAsString ?? "");
            __builder2.AddAttribute(22, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            // As Blazor's own InputDate does, so that the "" a half-typed date sends is not
            // written back and does not clear the other parts.
            __builder2.SetUpdatesAttributeName("value");
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
    }
}
