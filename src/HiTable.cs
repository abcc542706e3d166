/*
 * Parameters and checks for a generic table over one page of GridResult items. The table never
 * changes the query or the selection itself. Instead it builds a new GridQuery or key set and
 * hands it to the parent through Changed or SelectedKeysChanged. Every parameter update first
 * checks the row and column setup.
 */
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public partial class HiTable<TItem> : HiComponentBase
{
    [Parameter] public string Caption { get; set; } = "Data";
    [Parameter] public GridResult<TItem> Result { get; set; } = new();
    [Parameter] public GridQuery Query { get; set; } = new();
    [Parameter] public IReadOnlyList<HiGridColumn> Columns { get; set; } = [];
    [Parameter] public Func<TItem, string> RowKey { get; set; } = default!;
    [Parameter] public Func<TItem, string, string> CellText { get; set; } = default!;
    [Parameter] public RenderFragment<(TItem Item, HiGridColumn Column)>? CellTemplate { get; set; }
    [Parameter] public bool Busy { get; set; }
    [Parameter] public bool Selectable { get; set; }
    [Parameter] public IReadOnlySet<string> SelectedKeys { get; set; } = new HashSet<string>();
    [Parameter] public EventCallback<IReadOnlySet<string>> SelectedKeysChanged { get; set; }
    [Parameter] public EventCallback<GridQuery> Changed { get; set; }

    private HiSortDirection? SortDirection(string key) =>
        Query.Sorts.FirstOrDefault(x => x.Field == key)?.Direction;

    /// <summary>
    /// Sorting replaces any earlier sorts with the chosen one and resets Page to 1 and Cursor to
    /// null, so the parent loads again from the start of the new order.
    /// </summary>
    private Task SortAsync(GridSort sort) => Changed.InvokeAsync(Query with
    {
        Page = 1,
        Cursor = null,
        Sorts = [sort]
    });

    private Task SelectAsync(string key, bool selected)
    {
        // The keys are copied into a new set, so SelectedKeys is left as it is. Adding a key that
        // is already there, or removing one that is not, leaves the copy unchanged.
        var keys = SelectedKeys.ToHashSet();
        if (selected) keys.Add(key);
        else keys.Remove(key);

        return SelectedKeysChanged.InvokeAsync(keys);
    }

    protected override void OnParametersSet()
    {
        ArgumentNullException.ThrowIfNull(RowKey);
        ArgumentNullException.ThrowIfNull(CellText);

        // Two columns with the same key, such as "Name", throw here, as do 101 or more columns.
        if (Columns.Count > 100 || Columns.Select(x => x.Key).Distinct().Count() != Columns.Count)
            throw new ArgumentException("At most 100 unique columns required.");

        // Only the first PageSize items of the normalized query are checked. With PageSize 20 and
        // 25 items, the last 5 keys go unchecked.
        var rowKeys = Result.Items.Take(Query.Normalize().PageSize).Select(RowKey).ToArray();
        if (rowKeys.Any(string.IsNullOrWhiteSpace) || rowKeys.Distinct().Count() != rowKeys.Length)
            throw new ArgumentException("Nonempty unique row keys required.");
    }
}
