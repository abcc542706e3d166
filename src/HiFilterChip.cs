using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;
/// <summary>Frameworkless removable filter chip preserving the unchanged query pattern.</summary>
public class HiFilterChip : HiComponentBase
{
    /// <summary>Gets or sets the current query.</summary>
    [Parameter] public GridQuery Query { get; set; } = new GridQuery();
    /// <summary>Gets the filter represented by this chip.</summary>
    [Parameter] public GridFilter Filter { get; set; } = new GridFilter();
    /// <summary>Gets or sets the removable chip label.</summary>
    [Parameter] public string Label { get; set; } = "Filter";
    /// <summary>Gets or sets whether removal is disabled.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Notifies after removal while preserving sort and clamped page size.</summary>
    [Parameter] public EventCallback<GridQuery> Changed { get; set; }
    private Task RemoveAsync()
    {
        // A disabled chip ignores clicks without raising Changed.
        if (Disabled) return Task.CompletedTask;
        // Every entry that compares equal to Filter is removed, so duplicates go together. When
        // none match, the filters are left as they were.
        var filters = Query.Filters.Where(x => x != Filter).ToArray();
        // The query is copied with with, so the caller's Query is never mutated. Page resets to 1
        // and the cursor is cleared because the result set changes.
        return Changed.InvokeAsync((Query with { Page = 1, Cursor = null, Filters = filters }).Normalize());
    }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder) { __builder.OpenElement(0, "button"); __builder.AddAttribute(1, "id", Id); __builder.AddAttribute(2, "class", Css("hi-button hi-button-secondary hi-filter-chip")); __builder.AddAttribute(3, "type", "button"); __builder.AddAttribute(4, "disabled", Disabled); __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveAsync)); __builder.AddContent(6, Label); __builder.AddContent(7, ": "); __builder.AddContent(8, Filter.Value); __builder.AddContent(9, " "); __builder.AddMarkupContent(10, "<span aria-hidden=\"true\">×</span>"); __builder.CloseElement(); }
}
