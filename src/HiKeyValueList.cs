/*
 * Renders key-value items as a description list. For each item with children, it nests a child
 * HiKeyValueList inside a details element, raising Depth by one per level and passing the same
 * ExpandedIds set down. Rows come from HiPresentationTree.Limit(Items) rather than from Items
 * directly.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders a bounded, sanitized tree of key-value items.</summary>
public class HiKeyValueList : HiComponentBase
{
    /// <summary>Gets or sets the tree items.</summary>
    [Parameter] public IReadOnlyList<HiKeyValueItem> Items { get; set; } = [];
    /// <summary>Gets or sets expanded details identifiers.</summary>
    [Parameter] public IReadOnlySet<string> ExpandedIds { get; set; } = new HashSet<string>();
    /// <summary>Gets or sets current nesting depth.</summary>
    [Parameter] public int Depth { get; set; }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "dl");
        builder.AddAttribute(1, "class", Css("hi-key-value-list"));
        foreach (var item in HiPresentationTree.Limit(Items))
        {
            builder.OpenElement(2, "div");
            // Keys each row by item.Key so the diff can match rows across renders. Sibling keys
            // must be distinct, because Blazor rejects duplicate keys.
            builder.SetKey(item.Key);

            builder.OpenElement(3, "dt");
            builder.AddContent(4, item.Label);
            builder.CloseElement();

            builder.OpenElement(5, "dd");
            // Nesting stops at Depth 4: a root list at 0 can open child lists down to depth 4,
            // where an item with children shows only its Value and its children are not rendered.
            if (item.Children.Count > 0 && Depth < 4)
            {
                builder.OpenElement(6, "details");
                // A false value leaves the open attribute off, so only items whose key is in
                // ExpandedIds start expanded, at every depth.
                builder.AddAttribute(7, "open", ExpandedIds.Contains(item.Key));
                builder.OpenElement(8, "summary");
                builder.AddContent(9, item.Value);
                builder.CloseElement();
                builder.OpenComponent<HiKeyValueList>(10);
                builder.AddComponentParameter(18, "Localization", Localization);
                builder.AddComponentParameter(11, nameof(Items), item.Children);
                builder.AddComponentParameter(12, nameof(Depth), Depth + 1);
                builder.AddComponentParameter(13, nameof(ExpandedIds), ExpandedIds);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.AddContent(14, item.Value);
            }

            if (item.Timestamp.HasValue)
            {
                builder.OpenElement(15, "time");
                // The datetime attribute uses the round-trip "O" format, and the visible text uses
                // "g", the current culture's short date and time.
                builder.AddAttribute(16, "datetime", item.Timestamp.Value.ToString("O"));
                builder.AddContent(17, item.Timestamp.Value.ToString("g"));
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
