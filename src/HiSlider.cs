/*
 * Binds a nullable decimal to a native range input inside HiFormField, with the label, hint,
 * required flag and validation messages from the field base. Values are formatted and parsed with
 * the invariant culture, so "." is the decimal separator whatever the user's culture. Parsing
 * turns blank input into null and rejects numbers outside Min or Max with a localized message.
 * Parameter sets with Min above Max throw. Changes go through the base's ChangeAsync.
 */
using System.Globalization;
using LanbeZa.UI.Blazor.Diagnostics;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiSlider : HiFieldBase<decimal?>
{
    // These are themed, accessible native range semantics; custom direct manipulation is unnecessary here.
    [Parameter]
    public decimal? Min { get; set; }

    [Parameter]
    public decimal? Max { get; set; }

    [Parameter]
    public decimal Step { get; set; } = 1;

    /// <summary>
    /// A null value formats as null.
    /// </summary>
    protected override string? FormatValueAsString(decimal? value) =>
        value?.ToString(CultureInfo.InvariantCulture);

    protected override bool TryParseValueFromString(string? value, out decimal? result, out string? validationErrorMessage)
    {
        result = null;
        validationErrorMessage = null;
        // Blank or whitespace input is a valid empty value, not an error.
        if (string.IsNullOrWhiteSpace(value)) return true;
        // NumberStyles.Number accepts a sign, a "." decimal point and thousands separators. With
        // Min = 0 and Max = 10, "5" parses, while "12.5" and "abc" both fail.
        if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed) &&
            (Min is null || parsed >= Min) && (Max is null || parsed <= Max))
        {
            result = parsed;
            return true;
        }

        validationErrorMessage = Text("InvalidValue");
        return false;
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // The lifted comparison is false when either bound is null, so a single bound, or none,
        // never throws.
        if (Min > Max)
            throw new ArgumentException("Minimum must not exceed maximum.");
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(24, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        __builder.AddComponentParameter(5, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(8, "input");
            __builder2.AddMultipleAttributes(9, SafeAttributes);
            __builder2.AddAttribute(10, "id", Id);
            __builder2.AddAttribute(11, "name", FieldName);
            __builder2.AddAttribute(12, "class", "hi-input " + CssClass);
            // A read-only slider is also disabled, which stops the user from changing its value.
            __builder2.AddAttribute(13, "disabled", Disabled || ReadOnly);
            __builder2.AddAttribute(14, "readonly", ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(18, "type", "range");
            // Null bounds render no min or max attribute, leaving the browser's range defaults in
            // effect.
            __builder2.AddAttribute(19, "min", Min?.ToString(CultureInfo.InvariantCulture));
            __builder2.AddAttribute(20, "max", Max?.ToString(CultureInfo.InvariantCulture));
            __builder2.AddAttribute(21, "step", Step.ToString(CultureInfo.InvariantCulture));
            // Uses FormatValueAsString, so the value attribute matches the invariant format that
            // TryParseValueFromString reads back.
            __builder2.AddAttribute(22, "value", CurrentValueAsString);
            __builder2.AddAttribute(23, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
