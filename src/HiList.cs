/*
 * Renders items as an unordered list. Each entry is a HiLink built from the item's Href and Title,
 * followed by the item's description paragraph when it has one.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

public class HiList : HiComponentBase
{
    [Parameter] public IReadOnlyList<HiListItem> Items { get; set; } = [];

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenElement(0, "ul");
        __builder.AddAttribute(1, "class", Css("hi-list"));
        // Only the first 100 items render; a list of 250 shows items 0 to 99 and silently drops
        // the rest.
        foreach (var item in Items.Take(100)) {
            __builder.OpenElement(2, "li");
            // Keying by item.Id keeps each li matched to its item when the order changes.
            // Duplicate ids among the rendered items make the renderer throw.
            __builder.SetKey(item.Id);
            __builder.OpenComponent<HiLink>(3);
            __builder.AddComponentParameter(8, "Localization", Localization);
            __builder.AddComponentParameter(4, "Href", item.Href);
            __builder.AddComponentParameter(5, "Text", item.Title);
            __builder.CloseComponent();
            if (item.Description is not null) {
                __builder.OpenElement(6, "p");
                __builder.AddContent(7, item.Description);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
