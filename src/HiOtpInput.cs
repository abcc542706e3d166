/*
 * Binds a string to a single native text input for a numeric one-time code of 1 to 12 digits. The
 * input reports each keystroke through oninput to ChangeAsync, and TryParseValueFromString checks
 * the text against the digit rule. The browser also gets maxlength and an exact-length pattern
 * built from Length.
 */
namespace LanbeZa.UI.Blazor.Components;

using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;

/// <summary>Native one-time-code digit input.</summary>
public class HiOtpInput : HiFieldBase<string>
{
    [Parameter] public int Length { get; set; } = 6;

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Validated on every parameter update, so an out-of-range Length throws before any render
        // uses it.
        if (Length is < 1 or > 12)
            throw new ArgumentOutOfRangeException(nameof(Length));
    }

    protected override bool TryParseValueFromString(string? value, out string? result, [NotNullWhen(false)] out string? validationErrorMessage)
    {
        result = value;
        validationErrorMessage = null;
        // && binds tighter than ||, so null passes, and otherwise the text must be at most Length
        // ASCII digits. With Length 6, "123" and "" pass, while "1234567" and "12a4" fail. Partial
        // codes are accepted here, and only the pattern attribute demands the full length.
        if (value is null || value.Length <= Length && value.All(char.IsAsciiDigit))
            return true;
        // result keeps the rejected text. Only the message marks it invalid.
        validationErrorMessage = Text("InvalidValue");
        return false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(23, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(5, "Required", Required);
        __builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenElement(7, "input");
            childBuilder.AddAttribute(8, "id", Id);
            childBuilder.AddAttribute(9, "name", FieldName);
            childBuilder.AddAttribute(10, "class", "hi-input hi-otp-input");
            childBuilder.AddAttribute(11, "type", "text");
            childBuilder.AddAttribute(12, "inputmode", "numeric");
            childBuilder.AddAttribute(13, "autocomplete", "one-time-code");
            childBuilder.AddAttribute(14, "maxlength", Length);
            // The tripled braces produce literal braces around the number, so Length 6 gives
            // "[0-9]{6}".
            childBuilder.AddAttribute(15, "pattern", $"[0-9]{{{Length}}}");
            childBuilder.AddAttribute(16, "value", CurrentValueAsString);
            childBuilder.AddAttribute(17, "disabled", Disabled);
            childBuilder.AddAttribute(18, "readonly", ReadOnly);
            childBuilder.AddAttribute(19, "required", Required);
            childBuilder.AddAttribute(20, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            childBuilder.AddAttribute(21, "aria-describedby", DescriptionIds);
            childBuilder.AddAttribute(22, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            // As Blazor's own binding does, so that a slower render never overwrites newer typing.
            childBuilder.SetUpdatesAttributeName("value");
            childBuilder.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
