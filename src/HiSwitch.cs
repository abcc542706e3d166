/*
 * Renders a boolean field as a native checkbox with role switch inside HiFormField, which supplies
 * the label, hint and error display. Values arrive only through the change event; string parsing
 * throws NotSupportedException.
 */
namespace LanbeZa.UI.Blazor.Components;

using System.Diagnostics.CodeAnalysis;

/// <summary>Switch bound to <see cref="bool"/>.</summary>
public class HiSwitch : HiFieldBase<bool>
{
    /// <summary>
    /// A disabled or read-only switch ignores changes. Otherwise CurrentValue is set first, and
    /// Changed receives that same value.
    /// </summary>
    private async Task ToggleAsync(ChangeEventArgs args)
    {
        if (this.Disabled || this.ReadOnly)
        {
            return;
        }
        // Only a boxed true counts as checked; null or any other value, including the string true,
        // yields false.
        this.CurrentValue = args.Value is true;
        await this.Changed.InvokeAsync(this.CurrentValue);
    }

    /// <inheritdoc />
    protected override bool TryParseValueFromString(
        string? value,
        out bool result,
        [NotNullWhen(false)] out string? validationErrorMessage)
        => throw new NotSupportedException("Boolean native change required.");

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HiFormField>(0);
        builder.AddComponentParameter(23, "Localization", Localization);
        builder.AddComponentParameter(1, "InputId", this.Id);
        builder.AddComponentParameter(2, "Label", this.Label);
        builder.AddComponentParameter(3, "Hint", this.Hint);
        builder.AddComponentParameter(4, "Required", this.Required);
        builder.AddComponentParameter(5, "Errors", this.Messages.ToArray());
        builder.AddComponentParameter(6, "Class", this.Class);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(8, "input");
            content.AddMultipleAttributes(9, this.SafeAttributes);
            content.AddAttribute(10, "id", this.Id);
            content.AddAttribute(11, "name", this.FieldName);
            content.AddAttribute(12, "class", "hi-input " + this.CssClass);
            // ReadOnly also sets disabled, because the HTML readonly attribute does not stop a
            // checkbox from being toggled.
            content.AddAttribute(13, "disabled", this.Disabled || this.ReadOnly);
            content.AddAttribute(14, "readonly", this.ReadOnly);
            content.AddAttribute(15, "required", this.Required);
            // Boolean values are lower-cased so the ARIA attributes read true or false rather than
            // True or False.
            content.AddAttribute(16, "aria-invalid", this.Messages.Any().ToString().ToLowerInvariant());
            content.AddAttribute(17, "aria-describedby", this.DescriptionIds);
            content.AddAttribute(18, "type", "checkbox");
            content.AddAttribute(19, "role", "switch");
            content.AddAttribute(20, "aria-checked", this.CurrentValue.ToString().ToLowerInvariant());
            content.AddAttribute(21, "checked", this.CurrentValue);
            content.AddAttribute(22, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, this.ToggleAsync));
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
