/*
 * Renders a set of radio buttons from Options inside the shared form-field wrapper, grouped by a
 * fieldset whose legend holds Label. A change is forwarded to the base ChangeAsync only when its
 * value names an enabled option, and the chosen option is the one whose Id equals CurrentValue.
 */
using System.Diagnostics.CodeAnalysis;

using LanbeZa.UI.Core.Models;

using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiRadioGroup : HiFieldBase<string>{[Parameter]
public IReadOnlyList<HiSelectOption> Options{get;set;}=[];

Task SelectAsync(ChangeEventArgs args)
=>Options.Any(x=>!x.Disabled&&x.Id==args.Value?.ToString())?ChangeAsync(args):Task.CompletedTask;
protected override bool TryParseValueFromString(string? value,out string? result,[NotNullWhen(false)]out string? validationErrorMessage){result=value;validationErrorMessage=null;return true;}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    {
        __builder.OpenComponent<HiFormField>(0);
        __builder.AddComponentParameter(26, "Localization", Localization);
        __builder.AddComponentParameter(1, "InputId", Id);
        // Null here because the legend below carries Label, which names the whole group.
        __builder.AddComponentParameter(2, "Label", null);
        __builder.AddComponentParameter(3, "Hint", Hint);
        __builder.AddComponentParameter(4, "Required", Required);
        __builder.AddComponentParameter(5, "Errors", Messages.ToArray());
        __builder.AddComponentParameter(6, "Class", Class);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(8, "fieldset");
            __builder2.AddAttribute(9, "id", Id);
            __builder2.AddAttribute(10, "class", "hi-radio-group");
            // A disabled fieldset disables every radio inside it, so ReadOnly blocks changes the
            // same way as Disabled.
            __builder2.AddAttribute(11, "disabled", Disabled || ReadOnly);
            __builder2.AddAttribute(12, "aria-describedby", DescriptionIds);
            __builder2.OpenElement(13, "legend");
            __builder2.AddContent(14, Label);
            __builder2.CloseElement();
            foreach(var option in Options){
// Id plus the option's position, so with Id "size" the third option gets "size-2".
var optionId=Id+"-"+Options.ToList().IndexOf(option);
__builder2.OpenElement(15, "label");
__builder2.AddAttribute(16, "for", optionId);
__builder2.OpenElement(17, "input");
__builder2.AddAttribute(18, "id", (optionId));
// All radios share FieldName, so the browser keeps at most one checked.
__builder2.AddAttribute(19, "name", FieldName);
__builder2.AddAttribute(20, "type", "radio");
__builder2.AddAttribute(21, "value", (option.Id));
__builder2.AddAttribute(22, "checked", CurrentValue==option.Id);
__builder2.AddAttribute(23, "disabled", option.Disabled);
__builder2.AddAttribute(24, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectAsync));
__builder2.CloseElement();
__builder2.AddContent(25, option.Label);
__builder2.CloseElement();}
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
    }
}
}
