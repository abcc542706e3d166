using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using LanbeZa.UI.Core.Enums;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders an icon-only button and requires an accessible name.</summary>
public class HiIconButton : HiComponentBase
{
    /// <summary>Gets or sets the native button type.</summary>
    [Parameter] public string Type { get; set; } = "button";
    /// <summary>Gets or sets the visual text that also serves as an accessible name.</summary>
    [Parameter] public string? Text { get; set; }
    /// <summary>Gets or sets the path of the icon.</summary>
    [Parameter] public string? Icon { get; set; }
    /// <summary>Gets or sets the accessible name. It is required.</summary>
    [Parameter] public string? Label { get; set; }
    /// <summary>Gets or sets an allowlisted application-relative hyperlink.</summary>
    [Parameter] public string? Href { get; set; }
    /// <summary>Gets or sets the client-resolved action identifier.</summary>
    [Parameter] public string? ActionId { get; set; }
    /// <summary>Gets or sets the visual role.</summary>
    [Parameter] public HiVariant Variant { get; set; }
    /// <summary>Gets or sets the control height class.</summary>
    [Parameter] public HiSize Size { get; set; } = HiSize.Medium;
    /// <summary>Gets or sets whether the control cannot be used.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Gets or sets whether the control is temporarily busy.</summary>
    [Parameter] public bool Busy { get; set; }
    /// <summary>Gets or sets the asynchronous standard-button click callback.</summary>
    [Parameter] public EventCallback<MouseEventArgs> Click { get; set; }
    /// <summary>Gets or sets additional accessible content.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <inheritdoc/>
    protected override void OnParametersSet()
    {
        // This runs on every parameter update, not only the first one. A null, empty or whitespace
        // Label such as " " throws before rendering.
        if (string.IsNullOrWhiteSpace(Label)) throw new ArgumentException("An icon-only control requires an accessible label.", nameof(Label));
    }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Everything is delegated to HiButton. Parameter names are passed as strings, so renaming
        // a HiButton parameter fails only at render time, when Blazor cannot find a matching
        // property.
        builder.OpenComponent<HiButton>(0);
        builder.AddComponentParameter(17, "Localization", Localization);
        builder.AddComponentParameter(1, "Id", Id);
        builder.AddComponentParameter(2, "Class", Class);
        builder.AddComponentParameter(3, "Text", Text);
        builder.AddComponentParameter(4, "Icon", Icon);
        builder.AddComponentParameter(5, "Label", Label);
        builder.AddComponentParameter(6, "Href", Href);
        builder.AddComponentParameter(7, "ActionId", ActionId);
        builder.AddComponentParameter(8, "Type", Type);
        builder.AddComponentParameter(9, "Variant", Variant);
        builder.AddComponentParameter(10, "Size", Size);
        builder.AddComponentParameter(11, "Disabled", Disabled);
        builder.AddComponentParameter(12, "Busy", Busy);
        builder.AddComponentParameter(13, "Click", Click);
        // HiButton receives SafeAttributes as AdditionalAttributes.
        builder.AddComponentParameter(14, "AdditionalAttributes", SafeAttributes);
        // ChildContent is wrapped so it is always passed as a fragment. A null ChildContent adds
        // nothing inside it.
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, ChildContent)));
        builder.CloseComponent();
    }
}
