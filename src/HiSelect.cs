/*
 * Renders a native select inside a labelled form field, with one option element for each entry in
 * Options. A change from the browser is passed to the base's ChangeAsync only when its value
 * matches the Id of an enabled option. A value the list does not offer leaves the current value as
 * it was.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using System.Linq;
using System.Threading.Tasks;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Accessible native single-choice select control.</summary>
public class HiSelect : HiFieldBase<string>
{
    /// <summary>Gets or sets the available option metadata.</summary>
    [Parameter]
    public IReadOnlyList<HiSelectOption> Options { get; set; } = Array.Empty<HiSelectOption>();

    /// <summary>
    /// Ids are compared with ordinal string equality. With options "a" and "b", where "b" is
    /// disabled, a change to "b" or "c" is ignored and only "a" goes through.
    /// </summary>
    private Task SelectAsync(ChangeEventArgs args) => Options.Any(x => !x.Disabled && x.Id == args.Value?.ToString()) ? ChangeAsync(args) : Task.CompletedTask;

    protected override bool TryParseValueFromString(string? value, out string? result, out string? validationErrorMessage)
    {
        // Any submitted string, including null, is taken as the value without a parse error;
        // membership is checked in SelectAsync instead.
        result = value; validationErrorMessage = null; return true;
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
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(8, "select");
            __builder2.AddMultipleAttributes(9, SafeAttributes);
            __builder2.AddAttribute(10, "id", Id);
            __builder2.AddAttribute(11, "name", FieldName);
            __builder2.AddAttribute(12, "class", "hi-input " + CssClass);
            // HTML ignores readonly on a select, so read-only mode also disables it to stop the
            // user changing the choice.
            __builder2.AddAttribute(13, "disabled", Disabled || ReadOnly);
            __builder2.AddAttribute(14, "readonly", ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(18, "value", CurrentValueAsString);
            __builder2.AddAttribute(19, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectAsync));
            // Options render in list order; a disabled one is still shown but cannot be picked in
            // the browser.
            foreach (HiSelectOption option in Options)
            {
                __builder2.OpenElement(20, "option");
                __builder2.AddAttribute(21, "value", option.Id);
                __builder2.AddAttribute(22, "disabled", option.Disabled);
                __builder2.AddContent(23, option.Label);
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
