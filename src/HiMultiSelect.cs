/*
 * Edits a string-array field as a multiple select that lists Options inside a HiFormField wrapper.
 * Changes go through SelectAsync. It keeps only the ids of enabled options from the browser's
 * selection, preserves any current values tied to disabled options, then sets CurrentValue and
 * raises Changed.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiMultiSelect : HiFieldBase<string[]>
{
    /// <summary>Gets the available options.</summary>
    [Parameter]
    public IReadOnlyList<HiSelectOption> Options { get; set; } = Array.Empty<HiSelectOption>();

    private async Task SelectAsync(ChangeEventArgs args)
    {
        if (Disabled || ReadOnly) return;
        // The browser's selection arrives as a string array; any other value is treated as nothing
        // selected.
        var selected = args.Value as string[] ?? Array.Empty<string>();
        // The user cannot toggle values bound to disabled options, so they are carried over from
        // the current Value.
        var locked = (Value ?? Array.Empty<string>()).Where(id => Options.Any(x => x.Id == id && x.Disabled));
        // Example: with options a, b (disabled) and c, and Value [b, c], selecting only a gives
        // [a] plus locked [b], so the result is [a, b]. Ids that match no option are dropped, and
        // Distinct removes repeats.
        CurrentValue = selected.Where(id => Options.Any(x => x.Id == id && !x.Disabled)).Concat(locked).Distinct().ToArray();
        await Changed.InvokeAsync(CurrentValue);
    }

    /// <inheritdoc />
    protected override bool TryParseValueFromString(string? value, out string[] result, [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Accepts every string and yields an empty array; the selection reaches CurrentValue
        // through SelectAsync rather than through string parsing.
        result = Array.Empty<string>();
        validationErrorMessage = null;
        return true;
    }

    /// <inheritdoc />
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
        __builder.AddAttribute(7, "ChildContent", new RenderFragment(__builder2 =>
        {
            __builder2.OpenElement(8, "select");
            __builder2.AddAttribute(9, "id", Id);
            __builder2.AddAttribute(10, "name", FieldName);
            __builder2.AddAttribute(11, "class", "hi-input");
            __builder2.AddAttribute(12, "multiple");
            __builder2.AddAttribute(13, "size", "5");
            // A read-only field is also rendered disabled, matching the early return in
            // SelectAsync.
            __builder2.AddAttribute(14, "disabled", Disabled || ReadOnly);
            __builder2.AddAttribute(15, "required", Required);
            __builder2.AddAttribute(16, "aria-invalid", Messages.Any().ToString().ToLowerInvariant());
            __builder2.AddAttribute(17, "aria-describedby", DescriptionIds);
            __builder2.AddAttribute(18, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectAsync));
            foreach (var option in Options)
            {
                __builder2.OpenElement(19, "option");
                __builder2.AddAttribute(20, "value", option.Id);
                __builder2.AddAttribute(21, "selected", (Value ?? Array.Empty<string>()).Contains(option.Id));
                __builder2.AddAttribute(22, "disabled", option.Disabled);
                __builder2.AddContent(23, option.Label);
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }
}
