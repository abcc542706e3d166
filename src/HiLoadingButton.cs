/*
 * Forwards every parameter unchanged to HiButton, so it behaves as a HiButton whose Busy state the
 * caller sets. It adds only its own defaults: Type "button" and Size Medium.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Blazor.Components;

public class HiLoadingButton : HiComponentBase
{
    [Parameter] public string? Text { get; set; }
    /// <summary>
    /// Defaults to "button"; HiLoginForm passes "submit" to make this the form's submit button.
    /// </summary>
    [Parameter] public string? Type { get; set; } = "button";
    [Parameter] public string? Icon { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public string? Href { get; set; }
    [Parameter] public string? ActionId { get; set; }
    [Parameter] public HiSize Size { get; set; } = HiSize.Medium;
    [Parameter] public HiVariant Variant { get; set; }
    [Parameter] public bool Disabled { get; set; }
    /// <summary>
    /// Busy is passed straight through; this component keeps no busy state of its own.
    /// </summary>
    [Parameter] public bool Busy { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> Click { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<HiButton>(0);
        __builder.AddComponentParameter(17, "Localization", Localization);
        __builder.AddComponentParameter(1, "Id", Id);
        __builder.AddComponentParameter(2, "Class", Class);
        __builder.AddComponentParameter(3, "Text", Text);
        __builder.AddComponentParameter(4, "Icon", Icon);
        __builder.AddComponentParameter(5, "Label", Label);
        __builder.AddComponentParameter(6, "Href", Href);
        __builder.AddComponentParameter(7, "ActionId", ActionId);
        __builder.AddComponentParameter(8, "Type", Type);
        __builder.AddComponentParameter(9, "Variant", Variant);
        __builder.AddComponentParameter(10, "Size", Size);
        __builder.AddComponentParameter(11, "Disabled", Disabled);
        __builder.AddComponentParameter(12, "Busy", Busy);
        // The parent's Click callback is rewrapped with this component as receiver before it
        // reaches HiButton.
        __builder.AddComponentParameter(13, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, Click));
        // The base's SafeAttributes, not the raw attribute set, become HiButton's
        // AdditionalAttributes.
        __builder.AddComponentParameter(14, "AdditionalAttributes", SafeAttributes);
        // ChildContent is wrapped in a new fragment, so HiButton always receives a non-null
        // ChildContent, even when this one is null.
        __builder.AddAttribute(15, "ChildContent", (RenderFragment)(__builder2 => {
            __builder2.AddContent(16, ChildContent);
        }));
        __builder.CloseComponent();
    }
}
