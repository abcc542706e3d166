/*
 * Renders a sortable column header as a button that shows a sort glyph and, on click, reports the
 * next sort state through Changed as a GridSort. It never changes Direction itself, so the parent
 * must pass the new direction back for the glyph to update.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;

/// <summary>Sort header.</summary>
public class HiSortHeader : HiComponentBase
{
    /// <summary>Label.</summary>
    [Parameter] public string Label { get; set; } = string.Empty;
    /// <summary>Field.</summary>
    [Parameter] public string Field { get; set; } = string.Empty;
    /// <summary>Direction.</summary>
    [Parameter] public HiSortDirection? Direction { get; set; }
    /// <summary>Disabled.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Changed.</summary>
    [Parameter] public EventCallback<GridSort> Changed { get; set; }

    /// <summary>
    /// The next state comes from Direction: Ascending becomes Descending, while Descending or null
    /// both become Ascending, so repeated clicks alternate after the first. When Disabled, nothing
    /// is raised.
    /// </summary>
    private Task SortAsync()
    {
        if (Disabled)
        {
            return Task.CompletedTask;
        }

        return this.Changed.InvokeAsync(
            new GridSort
            {
                Field = this.Field,
                Direction = this.Direction == HiSortDirection.Ascending
                    ? HiSortDirection.Descending
                    : HiSortDirection.Ascending,
            });
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "hi-sort-header");
        builder.AddAttribute(2, "type", "button");
        builder.AddAttribute(3, "disabled", this.Disabled);
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.SortAsync));
        builder.AddContent(5, this.Label);
        builder.AddContent(6, " ");
        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "aria-hidden", "true");
        // Null shows the neutral two-way glyph, Ascending an up arrow, and any other value a down
        // arrow.
        builder.AddContent(9, this.Direction is null ? "↕" : (this.Direction == HiSortDirection.Ascending ? "↑" : "↓"));
        builder.CloseElement();
        builder.CloseElement();
    }
}
