/*
 * Renders a native time input for a nullable TimeOnly, converting between the model and the
 * input's string in a fixed invariant format. Parsing accepts hours and minutes with or without
 * seconds and rejects any time outside Min and Max. OnParametersSet refuses a Min later than Max
 * or a step that is not positive. The same HH:mm:ss format is used for the value, min and max
 * attributes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Represents a time picker input.
/// </summary>
public class HiTimePicker : HiFieldBase<TimeOnly?>
{
    /// <summary>
    /// Gets or sets the minimum time value.
    /// </summary>
    [Parameter]
    public TimeOnly? Min { get; set; }

    /// <summary>
    /// Gets or sets the maximum time value.
    /// </summary>
    [Parameter]
    public TimeOnly? Max { get; set; }

    /// <summary>
    /// Gets or sets the step in seconds.
    /// </summary>
    [Parameter]
    public int StepSeconds { get; set; } = 60;

    /// <inheritdoc />
    protected override string? FormatValueAsString(TimeOnly? value) => value?.ToString("HH:mm:ss", CultureInfo.InvariantCulture);

    /// <inheritdoc />
    protected override bool TryParseValueFromString(string? value, out TimeOnly? result, [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Blank or whitespace text means no time: result stays null and parsing succeeds, so
        // clearing the field is accepted.
        result = null;
        validationErrorMessage = null;
        if (string.IsNullOrWhiteSpace(value))
        {
            return true;
        }
        // Example: "14:30" parses to 14:30:00, but with Max at 12:00 it fails the range check and
        // the field reports the localized InvalidValue text. A null Min or Max skips that bound.
        if (TimeOnly.TryParseExact(value, ["HH:mm", "HH:mm:ss"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed) && (Min is null || parsed >= Min) && (Max is null || parsed <= Max))
        {
            result = parsed;
            return true;
        }
        validationErrorMessage = Text("InvalidValue");
        return false;
    }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Runs after the base processing on each parameter set; for example, Min 18:00 with Max
        // 09:00, or a StepSeconds of 0, throws.
        if ((Min is not null && Max is not null && Min > Max) || StepSeconds <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(Min));
        }
    }

    /// <inheritdoc />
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
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(8, "input");
            __builder2.AddAttribute(9, "id", Id);
            __builder2.AddAttribute(10, "name", FieldName);
            __builder2.AddAttribute(11, "class", "hi-input");
            __builder2.AddAttribute(12, "type", "time");
            // A null value renders as an empty string, which the browser shows as an empty time.
            __builder2.AddAttribute(13, "value", CurrentValueAsString ?? "");
            // A null bound makes the attribute value null, and Blazor then leaves the attribute
            // out of the element.
            __builder2.AddAttribute(14, "min", Min?.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            __builder2.AddAttribute(15, "max", Max?.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            // HTML time inputs take step in seconds; the default of 60 gives one-minute steps.
            __builder2.AddAttribute(16, "step", StepSeconds);
            __builder2.AddAttribute(17, "disabled", Disabled);
            __builder2.AddAttribute(18, "readonly", ReadOnly);
            __builder2.AddAttribute(19, "required", Required);
            __builder2.AddAttribute(20, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(21, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(22, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            // As Blazor's own InputDate does, so that the "" a half-typed time sends is not
            // written back and does not clear the other parts.
            __builder2.SetUpdatesAttributeName("value");
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
