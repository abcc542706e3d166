using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders bounded JSON, log, certificate, or configuration data.</summary>
public class HiJsonViewer : HiComponentBase
{
    /// <summary>Gets or sets sanitized summary projection. Raw payloads are not serialized.</summary>
    [Parameter] public IReadOnlyList<HiKeyValueItem> Items { get; set; } = Array.Empty<HiKeyValueItem>();
    /// <summary>Gets or sets persisted disclosure identifiers.</summary>
    [Parameter] public IReadOnlySet<string> ExpandedIds { get; set; } = new HashSet<string>();
    /// <summary>Gets or sets the viewer label.</summary>
    [Parameter] public string Label { get; set; } = "JSON";

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The region is focusable and labelled so keyboard users can scroll long content. Label
        // defaults to "JSON".
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", Css("hi-json-viewer hi-code"));
        builder.AddAttribute(3, "tabindex", "0");
        builder.AddAttribute(4, "role", "region");
        builder.AddAttribute(5, "aria-label", Label);
        // The list starts at its default Depth of 0, so the nesting cap there applies from this
        // root.
        builder.OpenComponent<HiKeyValueList>(6);
        builder.AddComponentParameter(9, "Localization", Localization);
        builder.AddComponentParameter(7, nameof(HiKeyValueList.Items), Items);
        builder.AddComponentParameter(8, nameof(HiKeyValueList.ExpandedIds), ExpandedIds);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
