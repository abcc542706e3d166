/*
 * Renders a password input inside the shared form-field wrapper, with a button beside it that
 * switches the input between hidden and plain text. The typed string is taken as-is, the reveal
 * state lives only in this component's _revealed field, and the button's click flips it so the
 * next render changes the input type and the button label together.
 */
using System.Diagnostics.CodeAnalysis;

using LanbeZa.UI.Core.Models;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;

public class HiPasswordField : HiFieldBase<string>{[Parameter]
public string AutoComplete{get;set;}="current-password";

/// <summary>
/// False on creation, so the password starts masked; it is not a parameter, so a parent cannot set
/// it.
/// </summary>
bool _revealed;

/// <summary>
/// Any string, including null or empty, is accepted unchanged, so this method never reports a parse
/// error.
/// </summary>
protected override bool TryParseValueFromString(string? value,out string? result,[NotNullWhen(false)]out string? validationErrorMessage){result=value;validationErrorMessage=null;return true;}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(31, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        __builder.AddComponentParameter(2, "Label", Label);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        __builder.AddComponentParameter(5, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(8, "input");
            __builder2.AddMultipleAttributes(9, SafeAttributes);
            __builder2.AddAttribute(10, "id", Id);
            __builder2.AddAttribute(11, "name", FieldName);
            __builder2.AddAttribute(12, "class", "hi-input " + CssClass);
            __builder2.AddAttribute(13, "disabled", Disabled);
            __builder2.AddAttribute(14, "readonly", ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            // Lowercased because bool.ToString gives "True" or "False" while ARIA expects "true"
            // or "false"; any message makes it "true".
            __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(18, "type", (_revealed ? "text" : "password"));
            __builder2.AddAttribute(19, "autocomplete", AutoComplete);
            __builder2.AddAttribute(20, "value", CurrentValueAsString);
            __builder2.AddAttribute(21, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeAsync));
            __builder2.CloseElement();
            __builder2.AddMarkupContent(22, "\r\n");
            __builder2.OpenElement(23, "button");
            __builder2.AddAttribute(24, "class", "hi-button hi-button-secondary");
            // Type button keeps a click on the toggle from submitting an enclosing form.
            __builder2.AddAttribute(25, "type", "button");
            __builder2.AddAttribute(26, "disabled", Disabled);
            __builder2.AddAttribute(27, "aria-controls", Id);
            __builder2.AddAttribute(28, "aria-pressed", _revealed.ToString().ToLowerInvariant());
            // The callback targets this component, so after the toggle Blazor re-renders it and
            // the type and aria-pressed values update.
            __builder2.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _revealed=!_revealed));
            __builder2.AddContent(30, Text(_revealed ? nameof(CoreText.HidePassword) : nameof(CoreText.ShowPassword)));
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
    }
}
}
