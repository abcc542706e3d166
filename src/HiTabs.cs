/*
 * A tab strip over option items. It keeps SelectedId on an enabled item and reports user choices
 * through SelectedIdChanged. Arrow, Home and End keys move among enabled tabs only, then focus the
 * target tab through the component's script module.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

public partial class HiTabs : HiComponentBase
{
    [Parameter] public IReadOnlyList<HiSelectOption> Items { get; set; } = [];
    [Parameter] public string SelectedId { get; set; } = string.Empty;
    [Parameter] public EventCallback<string> SelectedIdChanged { get; set; }
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void OnParametersSet()
    {
        // If the selected id is missing or disabled, it falls back to the first enabled item, or
        // to an empty string if there is none. This fallback is not reported to the parent.
        if (!Items.Any(item => item.Id == SelectedId && !item.Disabled))
            SelectedId = Items.FirstOrDefault(item => !item.Disabled)?.Id ?? string.Empty;
    }

    private async Task SelectAsync(string id)
    {
        SelectedId = id;
        await SelectedIdChanged.InvokeAsync(id);
    }

    private async Task OnKeyAsync(KeyboardEventArgs args, string id)
    {
        var enabled = Items.Where(item => !item.Disabled).ToArray();
        if (enabled.Length == 0) return;
        // The index wraps around. With 3 enabled tabs, ArrowRight from index 2 gives 0 and
        // ArrowLeft from index 0 gives 2. Other keys give -1 and do nothing.
        var index = Array.FindIndex(enabled, item => item.Id == id);
        var target = args.Key switch
        {
            "ArrowRight" => (index + 1) % enabled.Length,
            "ArrowLeft" => (index - 1 + enabled.Length) % enabled.Length,
            "Home" => 0,
            "End" => enabled.Length - 1,
            _ => -1
        };
        if (target >= 0)
        {
            await SelectAsync(enabled[target].Id);
            // The element id sent to focusElement is the component Id, then "-tab-", then the item
            // Id.
            await (await ModuleAsync()).InvokeVoidAsync("focusElement", Id + "-tab-" + enabled[target].Id);
        }
    }
}
