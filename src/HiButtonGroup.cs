/*
 * Renders a set of actions as a fieldset with a legend, turning each HiActionItem into a HiButton
 * and reporting the chosen item's Id through Selected. Disabled or Busy on the group disables the
 * fieldset and is also passed down to every child button.
 */
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;

public class HiButtonGroup : HiComponentBase
{
    [Parameter] public string Label { get; set; } = "Actions";
    [Parameter] public IReadOnlyList<HiActionItem> Items { get; set; } = [];
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Busy { get; set; }
    [Parameter] public EventCallback<string> Selected { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "fieldset"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "class", Css("hi-button-group")); __builder.AddAttribute(3, "disabled", Disabled || Busy); __builder.AddMultipleAttributes(4, SafeAttributes); __builder.OpenElement(5, "legend"); __builder.AddContent(6, Label); __builder.CloseElement();
        // Each item's Label becomes the button's Text, and no Label or ChildContent is passed, so
        // an item with a blank Label makes HiButton throw. The foreach variable is a fresh copy
        // per iteration, so each click callback reports its own item.Id; the mouse arguments are
        // dropped.
        foreach (var item in Items) { __builder.OpenComponent<HiButton>(7); __builder.AddComponentParameter(14, "Localization", Localization); __builder.AddComponentParameter(8, nameof(HiButton.Text), item.Label); __builder.AddComponentParameter(9, nameof(HiButton.Href), item.Href); __builder.AddComponentParameter(10, nameof(HiButton.Disabled), Disabled || item.Disabled); __builder.AddComponentParameter(11, nameof(HiButton.Busy), Busy); __builder.AddComponentParameter(12, nameof(HiButton.Variant), item.IsDestructive ? HiVariant.Danger : HiVariant.Secondary); __builder.AddComponentParameter(13, nameof(HiButton.Click), EventCallback.Factory.Create<MouseEventArgs>(this, () => Selected.InvokeAsync(item.Id))); __builder.CloseComponent(); }
        __builder.CloseElement();
    }
}
