/*
 * Binds a nullable decimal to a native number input, reading and writing values in invariant
 * culture. Typed text comes back through ChangeAsync on change and is parsed by
 * TryParseValueFromString. That method turns blank text into null and turns values outside Min or
 * Max into a validation message instead of a value. OnParametersSet rejects a Min greater than Max
 * before rendering. The input sits inside HiFormField, which receives the label, hint and current
 * Messages.
 */
namespace LanbeZa.UI.Blazor.Components;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

/// <summary>Locale-bounded decimal numeric input.</summary>
public class HiNumericField : HiFieldBase<decimal?>
{
    /// <summary>Gets the inclusive lower bound.</summary>
    [Parameter] public decimal? Min { get; set; }

    /// <summary>Gets the inclusive upper bound.</summary>
    [Parameter] public decimal? Max { get; set; }

    /// <summary>Gets or sets the expected step.</summary>
    [Parameter] public decimal Step { get; set; } = 1m;

    /// <summary>
    /// Invariant culture always uses '.' as the decimal point, which matches the value format of a
    /// browser number input.
    /// </summary>
    protected override string? FormatValueAsString(decimal? value)
        => value?.ToString(CultureInfo.InvariantCulture);

    protected override bool TryParseValueFromString(
        string? value,
        out decimal? result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        result = null;
        validationErrorMessage = null;
        // Blank or whitespace input is accepted as null, so leaving the field empty clears the
        // value.
        if (string.IsNullOrWhiteSpace(value))
            return true;
        // NumberStyles.Number allows signs, a '.' decimal point and ',' group separators, so
        // "1,234.5" parses to 1234.5. Bounds are inclusive and skipped when null. Step is never
        // checked here.
        if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed)
            && (Min is null || parsed >= Min.Value)
            && (Max is null || parsed <= Max.Value))
        {
            result = parsed;
            return true;
        }

        // Unparsable text and out-of-range values both produce this same message.
        validationErrorMessage = Text("InvalidValue");
        return false;
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Lifted comparison on nullable decimals is false when either side is null, so this throws
        // only when both bounds are set and Min exceeds Max.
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
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenElement(8, "input");
            // Explicit attributes come after the splatted ones, and in Blazor the last attribute
            // with a name wins, so id, name, value and the rest cannot be overridden.
            childBuilder.AddMultipleAttributes(9, SafeAttributes);
            childBuilder.AddAttribute(10, "id", Id);
            childBuilder.AddAttribute(11, "name", FieldName);
            childBuilder.AddAttribute(12, "class", "hi-input " + CssClass);
            childBuilder.AddAttribute(13, "disabled", Disabled);
            childBuilder.AddAttribute(14, "readonly", ReadOnly);
            childBuilder.AddAttribute(15, "required", Required);
            // Lowercased so ARIA gets "true" or "false".
            childBuilder.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            childBuilder.AddAttribute(17, "aria-describedby", DescriptionIds);
            childBuilder.AddAttribute(18, "type", "number");
            // A null bound omits the attribute.
            childBuilder.AddAttribute(19, "min", Min?.ToString(CultureInfo.InvariantCulture));
            childBuilder.AddAttribute(20, "max", Max?.ToString(CultureInfo.InvariantCulture));
            childBuilder.AddAttribute(21, "step", Step.ToString(CultureInfo.InvariantCulture));
            childBuilder.AddAttribute(22, "value", CurrentValueAsString);
            childBuilder.AddAttribute(23, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            childBuilder.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
