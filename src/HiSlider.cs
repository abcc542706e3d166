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

    protected override string? FormatValueAsString(decimal? value) =>
        value?.ToString(CultureInfo.InvariantCulture);

    protected override bool TryParseValueFromString(string? value, out decimal? result, out string? validationErrorMessage)
    {
        result = null;
        validationErrorMessage = null;
        // Blank input is a valid null value, not an error.
        if (string.IsNullOrWhiteSpace(value)) return true;
        // Invariant culture matches how value, min and max are written, so "1.5" parses the same
        // in any locale. Out-of-range input fails: with Min 0 and Max 10, "12" is rejected.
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
        // A lifted comparison with a null bound is false, so only two set bounds are checked. Min
        // 5 with Max 3 throws.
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
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(input =>
        {
            input.OpenElement(8, "input");
            input.AddMultipleAttributes(9, SafeAttributes);
            input.AddAttribute(10, "id", Id);
            input.AddAttribute(11, "name", FieldName);
            input.AddAttribute(12, "class", "hi-input " + CssClass);
            // ReadOnly also disables the input, because range inputs ignore the readonly
            // attribute.
            input.AddAttribute(13, "disabled", Disabled || ReadOnly);
            input.AddAttribute(14, "readonly", ReadOnly);
            input.AddAttribute(15, "required", Required);
            input.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            input.AddAttribute(17, "aria-describedby", DescriptionIds);
            input.AddAttribute(18, "type", "range");
            // A null bound gives a null attribute, which is left out, so the browser's default
            // range applies.
            input.AddAttribute(19, "min", Min?.ToString(CultureInfo.InvariantCulture));
            input.AddAttribute(20, "max", Max?.ToString(CultureInfo.InvariantCulture));
            input.AddAttribute(21, "step", Step.ToString(CultureInfo.InvariantCulture));
            input.AddAttribute(22, "value", CurrentValueAsString);
            input.AddAttribute(23, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            input.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
