/*
 * Renders items as an ordered list, each with its label, its value, an optional machine-readable
 * time and, when it has children, a nested HiKeyValueList that receives the same localization and
 * ExpandedIds.
 */
using System;
using System.Collections.Generic;
using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Validation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Represents a bounded vertical timeline.
/// </summary>
public class HiTimeline : HiComponentBase
{
    /// <summary>
    /// Gets or sets the items parameter.
    /// </summary>
    [Parameter]
    public IReadOnlyList<HiKeyValueItem> Items { get; set; } = Array.Empty<HiKeyValueItem>();

    /// <summary>
    /// Gets or sets the expanded ids parameter.
    /// </summary>
    [Parameter]
    public IReadOnlySet<string> ExpandedIds { get; set; } = new HashSet<string>(StringComparer.Ordinal);

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "ol");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-timeline"));
        // Items pass through HiPresentationTree.Limit before rendering, so only the items it
        // returns are shown.
        foreach (var item in HiPresentationTree.Limit(Items))
        {
            __builder.OpenElement(3, "li");
            __builder.OpenElement(4, "strong");
            __builder.AddContent(5, item.Label);
            __builder.CloseElement();
            __builder.OpenElement(6, "p");
            __builder.AddContent(7, item.Value);
            __builder.CloseElement();
            if (item.Timestamp is { } timestamp)
            {
                __builder.OpenElement(8, "time");
                // "O" gives the round-trip ISO 8601 form for the datetime attribute, while "g"
                // shows a short date and time in the current culture.
                __builder.AddAttribute(9, "datetime", timestamp.ToString("O"));
                __builder.AddContent(10, timestamp.ToString("g"));
                __builder.CloseElement();
            }
            if (item.Children.Count > 0)
            {
                __builder.OpenComponent<HiKeyValueList>(11);
                __builder.AddComponentParameter(14, "Localization", Localization);
                __builder.AddComponentParameter(12, "Items", item.Children);
                // ExpandedIds is passed down unchanged; this component does not read it itself.
                __builder.AddComponentParameter(13, "ExpandedIds", ExpandedIds);
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
