/*
 * Renders a single-line text input inside HiFormField, passing the label, hint, required flag and
 * current messages to the wrapper and binding the input's value to CurrentValueAsString. Edits
 * reach ChangeAsync only through the change event, so the bound value updates when the browser
 * fires change, not on every keystroke.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Represents a text input field.
/// </summary>
public class HiTextField : HiFieldBase<string>
{
    /// <summary>
    /// Gets or sets the auto complete parameter.
    /// </summary>
    [Parameter]
    public string AutoComplete { get; set; } = "off";

    /// <inheritdoc />
    protected override bool TryParseValueFromString(string? value, out string? result, [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Strings pass through as typed, null included; this parse never reports an error, so
        // every error shown comes from Messages.
        result = value;
        validationErrorMessage = null;
        return true;
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(22, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        __builder.AddComponentParameter(5, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(8, "input");
            // Extra attributes are added first, so on a name clash the explicit id, class and
            // other attributes that follow win, since the last value for an attribute is the one
            // rendered.
            __builder2.AddMultipleAttributes(9, SafeAttributes);
            __builder2.AddAttribute(10, "id", Id);
            __builder2.AddAttribute(11, "name", FieldName);
            __builder2.AddAttribute(12, "class", "hi-input " + CssClass);
            __builder2.AddAttribute(13, "disabled", Disabled);
            __builder2.AddAttribute(14, "readonly", ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            // aria-invalid follows Messages: "true" when any message exists, otherwise "false".
            __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(18, "type", "text");
            __builder2.AddAttribute(19, "autocomplete", AutoComplete);
            __builder2.AddAttribute(20, "value", CurrentValueAsString);
            __builder2.AddAttribute(21, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
