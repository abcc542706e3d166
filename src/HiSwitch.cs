namespace LanbeZa.UI.Blazor.Components;

using System.Diagnostics.CodeAnalysis;

/// <summary>Switch bound to <see cref="bool"/>.</summary>
public class HiSwitch : HiFieldBase<bool>
{
    private async Task ToggleAsync(ChangeEventArgs args)
    {
        // The input is already disabled; this guard also covers a change event that still arrives.
        if (this.Disabled || this.ReadOnly)
        {
            return;
        }
        // Only a boxed true counts. Null or any other type reads as false.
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
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(builder =>
        {
            builder.OpenElement(8, "input");
            builder.AddMultipleAttributes(9, this.SafeAttributes);
            builder.AddAttribute(10, "id", this.Id);
            builder.AddAttribute(11, "name", this.FieldName);
            builder.AddAttribute(12, "class", "hi-input " + this.CssClass);
            // Browsers ignore readonly on checkboxes, so ReadOnly also disables the input.
            builder.AddAttribute(13, "disabled", this.Disabled || this.ReadOnly);
            builder.AddAttribute(14, "readonly", this.ReadOnly);
            builder.AddAttribute(15, "required", this.Required);
            // bool.ToString gives "True"/"False"; ARIA needs lowercase tokens.
            builder.AddAttribute(16, "aria-invalid", this.Messages.Any().ToString().ToLowerInvariant());
            builder.AddAttribute(17, "aria-describedby", this.DescriptionIds);
            builder.AddAttribute(18, "type", "checkbox");
            builder.AddAttribute(19, "role", "switch");
            // Mirrors checked for the switch role, lowercased the same way.
            builder.AddAttribute(20, "aria-checked", this.CurrentValue.ToString().ToLowerInvariant());
            builder.AddAttribute(21, "checked", this.CurrentValue);
            builder.AddAttribute(22, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, this.ToggleAsync));
            builder.CloseElement();
        }));
        builder.CloseComponent();
    }
}
