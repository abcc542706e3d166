/*
 * Renders an email input inside a HiFormField wrapper, which gets the label, hint, required flag
 * and current error messages. Parsing accepts any string unchanged, so the address format is
 * checked only by the browser through type email. Edits are committed through onchange to
 * ChangeAsync.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Diagnostics.CodeAnalysis;
namespace LanbeZa.UI.Blazor.Components;
/// <summary>Renders a browser-validated email input with Hi presentation attributes filtered.</summary>
/// <example>
/// <code language="cshtml">
///&lt;HiEmailField Label="@Text("Email")" @bind-Value="@Model.Email" /&gt;
/// </code>
/// </example>
public class HiEmailField : HiFieldBase<string>
{
    /// <summary>Accepts normalized string values.</summary>
    protected override bool TryParseValueFromString(
        string? value,
        out string? result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Any text, null included, comes back unchanged and never yields an error message.
        result = value;
        validationErrorMessage = null;
        return true;
    }

    /// <summary>Builds the email input.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(22, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        // Errors gets an array copy of the current messages for this render.
        __builder.AddComponentParameter(5, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 => {
__builder2.OpenElement(8, "input");
// The extra attributes come first, so the explicit attributes after them replace any with the same
// name.
__builder2.AddMultipleAttributes(9, SafeAttributes);
__builder2.AddAttribute(10, "id", Id);
__builder2.AddAttribute(11, "name", FieldName);
__builder2.AddAttribute(12, "class", "hi-input " + CssClass);
// With a false value Blazor leaves the disabled attribute out of the markup.
__builder2.AddAttribute(13, "disabled", Disabled);
__builder2.AddAttribute(14, "readonly", ReadOnly);
__builder2.AddAttribute(15, "required", Required);
// Any message gives "true", none gives "false", from the lowercased bool text.
__builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
__builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
__builder2.AddAttribute(18, "type", "email");
__builder2.AddAttribute(19, "autocomplete", "email");
__builder2.AddAttribute(20, "value", CurrentValueAsString);
// onchange fires when the user commits the value, not on every keystroke.
__builder2.AddAttribute(21, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
__builder2.CloseElement();
}));
        __builder.CloseComponent();
    }
}
