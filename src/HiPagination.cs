/*
 * Renders previous and next buttons around a page indicator for either offset paging (Page only)
 * or cursor paging (Page plus Cursor). Neither button changes Query in place. Each raises Changed
 * with a copy made by a with-expression, and the parent must pass the new Query back for the page
 * to move. The handlers repeat the buttons' disabled conditions, so a click that still reaches
 * them does nothing.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

/// <summary>Native previous/next navigation for offset or cursor pages.</summary>
public class HiPagination : HiComponentBase
{
    [Parameter] public GridQuery Query { get; set; } = new();
    [Parameter] public long? TotalCount { get; set; }
    [Parameter] public string? NextCursor { get; set; }
    [Parameter] public bool HasMore { get; set; }
    [Parameter] public bool Busy { get; set; }
    [Parameter] public EventCallback<GridQuery> Changed { get; set; }

    /// <summary>
    /// Backward moves are offset-only. From Page 3 with a null Cursor this raises Page 2, while any
    /// non-null Cursor blocks the move, since no previous cursor is kept.
    /// </summary>
    private Task PreviousAsync() => !Busy && Query.Page > 1 && Query.Cursor is null
        ? Changed.InvokeAsync(Query with { Page = Query.Page - 1, Cursor = null })
        : Task.CompletedTask;

    /// <summary>
    /// Forward always increments Page and takes NextCursor. From Page 1 with NextCursor "c1" it
    /// raises Page 2 with Cursor "c1", and a null NextCursor keeps the query in offset mode.
    /// </summary>
    private Task NextAsync() => !Busy && HasMore
        ? Changed.InvokeAsync(Query with { Page = Query.Page + 1, Cursor = NextCursor })
        : Task.CompletedTask;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "nav");
        __builder.AddAttribute(1, "class", "hi-pagination");
        __builder.AddAttribute(2, "aria-label", Text("Pagination"));

        __builder.OpenComponent<HiButton>(3);
        __builder.AddComponentParameter(23, "Localization", Localization);
        __builder.AddComponentParameter(4, "Text", Text("Previous"));
        // Mirrors the guard in PreviousAsync.
        __builder.AddComponentParameter(5, "Disabled", Busy || Query.Page <= 1 || Query.Cursor is not null);
        __builder.AddComponentParameter(6, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousAsync));
        __builder.CloseComponent();
        __builder.AddMarkupContent(7, "\r\n");

        __builder.OpenElement(8, "span");
        // A polite live region announces the new page number after a change without interrupting.
        __builder.AddAttribute(9, "aria-live", "polite");
        __builder.AddContent(10, Text("Page"));
        __builder.AddContent(11, " ");
        __builder.AddContent(12, Query.Page);
        // The total is shown only when the parent knows it. Cursor paging can leave it null.
        if (TotalCount is not null)
        {
            __builder.OpenElement(13, "span");
            __builder.AddMarkupContent(14, " · ");
            __builder.AddContent(15, Text("Total"));
            __builder.AddContent(16, ": ");
            __builder.AddContent(17, TotalCount);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(18, "\r\n");

        __builder.OpenComponent<HiButton>(19);
        __builder.AddComponentParameter(24, "Localization", Localization);
        __builder.AddComponentParameter(20, "Text", Text("Next"));
        // Mirrors the guard in NextAsync. HasMore alone controls it, whatever TotalCount shows.
        __builder.AddComponentParameter(21, "Disabled", Busy || !HasMore);
        __builder.AddComponentParameter(22, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, NextAsync));
        __builder.CloseComponent();

        __builder.CloseElement();
    }
}
