/*
 * Tests the generic data grid against an in-memory provider of three names. The tests render it
 * with bUnit and check the rendered rows, the alerts and the callbacks it raises. People records
 * every query it receives, can throw on demand and can hold a request open behind a gate, so retry
 * and out-of-order responses can both be exercised. Grid renders one sortable name column with a
 * page size of two unless a query is passed. Rows reads back the keys of the rendered rows in
 * order.
 */
using LanbeZa.UI.Core.Abstracts;

namespace LanbeZa.UI.Blazor.Tests;

public class DataGridTests : BunitContext
{
    private sealed class People : IHiGridDataProvider<string>
    {
        public bool Fail;
        public TaskCompletionSource? Gate;
        public readonly List<GridQuery> Queries = [];
        public async Task<GridResult<string>> GetPageAsync(GridQuery query, CancellationToken cancellationToken)
        {
            Queries.Add(query);
            // A set gate makes the call wait until the test completes it, so an earlier request
            // can stay in flight while a later one finishes.
            if (Gate is { } gate) await gate.Task;
            if (Fail) throw new InvalidOperationException("down");
            // A name is kept only if it contains every filter value, ignoring case. With no
            // filters, All is true and all three names pass; a filter value of "bo" leaves only
            // Bob.
            var rows = new[] { "Ann", "Bob", "Cid" }.Where(n => query.Filters.All(f => n.Contains(f.Value, StringComparison.OrdinalIgnoreCase)));
            // Only a sort list holding exactly one descending sort reverses the order. Any other
            // list, including an empty one, gives ascending order.
            var list = (query.Sorts is [{ Direction: HiSortDirection.Descending }] ? rows.OrderDescending() : rows.Order()).ToArray();
            // Pages are one-based. Page 2 with page size 2 skips two rows and returns only the
            // third, and HasMore is 4 < 3, which is false.
            return new() { Items = list.Skip((query.Page - 1) * query.PageSize).Take(query.PageSize).ToArray(), TotalCount = list.Length, HasMore = query.Page * query.PageSize < list.Length };
        }
    }

    private IRenderedComponent<HiDataGrid<string>> Grid(People people, GridQuery? query = null, Action<ComponentParameterCollectionBuilder<HiDataGrid<string>>>? more = null) => Render<HiDataGrid<string>>(p =>
    {
        p.Add(x => x.Provider, people).Add(x => x.Query, query ?? new GridQuery { PageSize = 2 }).Add(x => x.Columns, [new() { Key = "name", Label = "Name", Sortable = true }])
            .Add(x => x.RowKey, s => s).Add(x => x.CellText, (s, _) => s);
        more?.Invoke(p);
    });

    private static string[] Rows(IRenderedComponent<HiDataGrid<string>> grid) => grid.FindAll("tr[data-hi-row]").Select(r => r.GetAttribute("data-hi-row")!).ToArray();

    [Fact]
    public async Task DataGridSortsPagesFiltersSelectsAndRetries()
    {
        // The provider starts out failing, so the first load shows the load-failed alert before
        // Retry is clicked.
        var people = new People { Fail = true };
        var queries = new List<GridQuery>();
        IReadOnlySet<string>? selected = null;
        var grid = Grid(people, more: p => p.Add(x => x.Selectable, true).Add(x => x.Changed, q => queries.Add(q)).Add(x => x.SelectedKeysChanged, s => selected = s));
        Assert.Equal(CoreText.LoadFailed, grid.Find("[role=alert]").TextContent);
        people.Fail = false;
        grid.FindAll("button").Single(b => b.TextContent == CoreText.Retry).Click();
        Assert.Empty(grid.FindAll("[role=alert]"));
        Assert.Equal(["Ann", "Bob"], Rows(grid));
        Assert.Contains($"{CoreText.Total}: 3", grid.Find("nav").TextContent);

        // The test clicks the header twice and expects descending order, which brings Cid before
        // Bob.
        grid.Find(".hi-sort-header").Click();
        grid.Find(".hi-sort-header").Click();
        Assert.Equal("descending", grid.Find("th[aria-sort]").GetAttribute("aria-sort"));
        Assert.Equal(["Cid", "Bob"], Rows(grid));
        grid.FindAll("button").Single(b => b.TextContent == CoreText.Next).Click();
        Assert.Equal(["Ann"], Rows(grid));
        // The last query raised through Changed carries page 2 and still holds the descending
        // sort.
        Assert.Equal((2, HiSortDirection.Descending), (queries[^1].Page, queries[^1].Sorts.Single().Direction));
        grid.Find("input[type=checkbox]").Change(true);
        Assert.Equal(["Ann"], selected!);

        GridFilter? filter = null;
        var bar = Render<HiFilterBar>(p => p.Add(x => x.Changed, f => filter = f));
        bar.Find("input").Input("bo");
        // The filter bar reports its change asynchronously, so the assertion is retried for up to
        // five seconds.
        bar.WaitForAssertion(() => Assert.Equal(new GridFilter { Field = "search", Value = "bo" }, filter), TimeSpan.FromSeconds(5));
        var filtered = new GridQuery { PageSize = 2, Filters = [filter!] };
        grid.Render(p => p.Add(x => x.Query, filtered));
        Assert.Equal(["Bob"], Rows(grid));
        GridQuery? cleared = null;
        // The chip's button yields a query without that filter, and the test renders that query
        // back into the grid.
        Render<HiFilterChip>(p => p.Add(x => x.Query, filtered).Add(x => x.Filter, filter!).Add(x => x.Changed, q => cleared = q)).Find("button").Click();
        grid.Render(p => p.Add(x => x.Query, cleared!));
        Assert.Equal(["Ann", "Bob"], Rows(grid));
        Assert.Empty(people.Queries[^1].Filters);
    }

    [Fact]
    public void DataGridRefusesUnsortableKeysAndDropsALateResponse()
    {
        var people = new People();
        // A sort on a field that is not a sortable column makes rendering throw.
        Assert.Throws<ArgumentException>(() => Grid(people, new GridQuery { Sorts = [new() { Field = "age" }] }));
        var late = people.Gate = new();
        // This render's query for "cid" stays held behind the gate. The gate is then cleared so
        // the next query completes at once.
        var grid = Grid(people, new GridQuery { Filters = [new() { Value = "cid" }] });
        people.Gate = null;
        grid.Render(p => p.Add(x => x.Query, new GridQuery { PageSize = 2 }));
        Assert.Equal(["Ann", "Bob"], Rows(grid));
        var renders = grid.RenderCount;
        // Releasing the held request must not overwrite the newer rows. After the extra render,
        // Ann and Bob still show rather than Cid.
        late.SetResult();
        grid.WaitForState(() => grid.RenderCount > renders);
        Assert.Equal(["Ann", "Bob"], Rows(grid));
    }
}
