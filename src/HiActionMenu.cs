/*
 * Renders a wrapping div holding a trigger HiButton and, only while the private open flag is set,
 * a list with one HiButton per item. The trigger's Click runs Toggle, an Escape keydown inside the
 * div clears the flag, and an item's Click runs ChooseAsync, which clears the flag and then raises
 * Selected. The trigger's aria-expanded follows the same flag, and its aria-controls names the
 * list's id.
 */
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// A labelled menu button that lists its items. Choosing an enabled item closes the list and
/// raises Selected with the item's Id; Disabled or Busy block both the button and the items.
/// </summary>
public class HiActionMenu : HiComponentBase
{
    private bool _open;
    [Parameter] public string? Label { get; set; }
    [Parameter] public IReadOnlyList<HiActionItem> Items { get; set; } = [];
    [Parameter] public EventCallback<string> Selected { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Busy { get; set; }
    /// <summary>
    /// Ignored while Disabled or Busy, so a blocked trigger can neither open nor close the list.
    /// </summary>
    private void Toggle() { if (!Disabled && !Busy) _open = !_open; }
    /// <summary>
    /// Handled on the wrapping div, so Escape pressed on the trigger or on any item button closes
    /// the list.
    /// </summary>
    private void Key(KeyboardEventArgs args) { if (args.Key == "Escape") _open = false; }
    /// <summary>A blocked item's HiButton is disabled, so it never gets here.</summary>
    private async Task ChooseAsync(HiActionItem item)
    {
        // Cleared first, so the list is already closed in the render that follows the choice, even
        // while Selected's handler is still running.
        _open = false;
        await Selected.InvokeAsync(item.Id);
    }
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css("hi-action-menu"));
        builder.AddMultipleAttributes(2, SafeAttributes);
        builder.AddAttribute(3, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, Key));
        builder.OpenComponent<HiButton>(4);
        builder.AddComponentParameter(23, "Localization", Localization);
        builder.AddComponentParameter(5, "Id", Id);
        builder.AddComponentParameter(6, "Text", string.IsNullOrWhiteSpace(Label) ? Text("Actions") : Label);
        builder.AddComponentParameter(7, "Disabled", Disabled);
        builder.AddComponentParameter(8, "Busy", Busy);
        builder.AddComponentParameter(9, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
        builder.AddAttribute(10, "aria-expanded", _open ? "true" : "false");
        // Built the same way as the list's id below, so the two always match.
        builder.AddAttribute(11, "aria-controls", Id + "-items");
        builder.CloseComponent();
        if (_open)
        {
            builder.OpenElement(12, "ul");
            builder.AddAttribute(13, "id", Id + "-items");
            builder.AddAttribute(14, "class", "hi-action-menu-items");
            foreach (var item in Items)
            {
                builder.OpenElement(15, "li");
                // Keys each row by item Id so that diffing keeps rows matched when Items reorders;
                // sibling keys must be distinct, so Ids should be unique.
                builder.SetKey(item.Id);
                builder.OpenComponent<HiButton>(16);
                builder.AddComponentParameter(24, "Localization", Localization);
                builder.AddComponentParameter(17, "Text", item.Label);
                builder.AddComponentParameter(18, "Href", item.Href);
                // Items stay inert if the menu becomes Disabled or Busy while the list is open.
                builder.AddComponentParameter(19, "Disabled", Disabled || Busy || item.Disabled);
                builder.AddComponentParameter(20, "Variant", item.IsDestructive ? HiVariant.Danger : HiVariant.Secondary);
                builder.AddComponentParameter(21, "ActionId", item.Id);
                builder.AddComponentParameter(22, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseAsync(item)));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
