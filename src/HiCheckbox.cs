/*
 * Renders a boolean field as a native checkbox inside HiFormField, which receives the label, hint,
 * required flag and current validation messages. The value changes only through the input's change
 * event, handled by ToggleAsync, which updates CurrentValue and then raises Changed.
 */
using LanbeZa.UI.Core.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiCheckbox : HiFieldBase<bool>
{
    /// <summary>
    /// Only a boxed true counts as checked; null or any other value sets false. Disabled and
    /// read-only fields ignore the event without touching the value.
    /// </summary>
    private async Task ToggleAsync(ChangeEventArgs args) { if (Disabled || ReadOnly) return; CurrentValue = args.Value is true; await Changed.InvokeAsync(CurrentValue); }
    /// <summary>
    /// This field never parses its value from text, so any call throws NotSupportedException.
    /// </summary>
    protected override bool TryParseValueFromString(string value, out bool result, out string validationErrorMessage) => throw new NotSupportedException("Boolean native change required.");
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0); __builder.AddComponentParameter(21, "Localization", Localization); __builder.AddComponentParameter(1, nameof(HiFormField.InputId), Id); __builder.AddComponentParameter(2, nameof(HiFormField.Label), Label); __builder.AddComponentParameter(3, nameof(HiFormField.Hint), Hint); __builder.AddComponentParameter(4, nameof(HiFormField.Required), Required); __builder.AddComponentParameter(5, nameof(HiFormField.Errors), Messages.ToArray()); __builder.AddComponentParameter(6, nameof(HiFormField.Class), Class);
        // ReadOnly also sets disabled, because the HTML readonly attribute does not stop a
        // checkbox from toggling. SafeAttributes comes first here, so the explicit id, name, class
        // and other attributes after it win over same-named entries.
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 => { __builder2.OpenElement(8, "input"); __builder2.AddMultipleAttributes(9, SafeAttributes); __builder2.AddAttribute(10, "id", Id); __builder2.AddAttribute(11, "name", FieldName); __builder2.AddAttribute(12, "class", $"hi-input {CssClass}"); __builder2.AddAttribute(13, "disabled", Disabled || ReadOnly); __builder2.AddAttribute(14, "readonly", ReadOnly); __builder2.AddAttribute(15, "required", Required); __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant()); __builder2.AddAttribute(17, "aria-describedby", DescriptionIds); __builder2.AddAttribute(18, "type", "checkbox"); __builder2.AddAttribute(19, "checked", CurrentValue); __builder2.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleAsync)); __builder2.CloseElement(); }));
        __builder.CloseComponent();
    }
}
