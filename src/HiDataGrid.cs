/*
 * Loads one page at a time from a data provider and renders it through HiTable. Fetches start when
 * the Query or Provider parameter changes, when the table reports a new query, and on ReloadAsync.
 * Each fetch cancels the previous one and gets a new generation number. Only the latest generation
 * may write results, the error flag or the busy flag, so late responses cannot overwrite newer
 * state.
 */
using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;
#pragma warning disable BL0007
public class HiDataGrid<TItem> : HiComponentBase
{
    [Parameter] public string Caption{get;set;}="Data"; [Parameter] public IHiGridDataProvider<TItem>? Provider{get;set;} [Parameter] public GridQuery Query{get;set;}=new();
    [Parameter] public IReadOnlyList<HiGridColumn> Columns{get;set;}=Array.Empty<HiGridColumn>(); [Parameter] public Func<TItem,string>? RowKey{get;set;}
    [Parameter] public Func<TItem,string,string>? CellText{get;set;} [Parameter] public RenderFragment<(TItem Item,HiGridColumn Column)>? CellTemplate{get;set;}
    [Parameter] public bool Selectable{get;set;} [Parameter] public IReadOnlySet<string> SelectedKeys{get;set;}=new HashSet<string>(); [Parameter] public EventCallback<IReadOnlySet<string>> SelectedKeysChanged{get;set;} [Parameter] public EventCallback<GridQuery> Changed{get;set;}
    private GridResult<TItem> _result=new();private GridQuery _query=new();private bool _busy;private bool _error;private long _generation;private CancellationTokenSource? _request;private GridQuery? _lastQuery;private IHiGridDataProvider<TItem>? _lastProvider;
    /// <summary>
    /// Query is compared with !=, so what counts as a change follows GridQuery's equality. Provider
    /// is compared by reference, so a new provider instance refetches even with the same query.
    /// </summary>
    protected override async Task OnParametersSetAsync(){if(_lastQuery!=Query||!ReferenceEquals(_lastProvider,Provider)){_lastQuery=Query;_lastProvider=Provider;await FetchAsync(Query);}}
    /// <summary>
    /// Reloads the last normalized query rather than the Query parameter.
    /// </summary>
    public Task ReloadAsync()=>FetchAsync(_query);
    /// <summary>
    /// The parent is notified before the fetch starts.
    /// </summary>
    private async Task QueryAsync(GridQuery query){await Changed.InvokeAsync(query);await FetchAsync(query);}
    private async Task FetchAsync(GridQuery query)
    {
        ArgumentNullException.ThrowIfNull(Provider);
        // Sort keys are matched ordinally, so case matters. An unknown or non-sortable field
        // throws before the running request is cancelled, which leaves the current result and busy
        // state as they were.
        var allowed=Columns.Where(x=>x.Sortable).Select(x=>x.Key).ToHashSet(StringComparer.Ordinal);
        if(query.Sorts.Any(x=>!allowed.Contains(x.Field)))throw new ArgumentException("Unsupported sort key.");
        // The query is normalized with 100 before use, and its PageSize also trims the returned
        // items in the next step.
        _request?.Cancel();_request?.Dispose();var request=_request=new();var generation=++_generation;_query=query.Normalize(100);_busy=true;_error=false;
        // Example: fetch A gets generation 1, then fetch B gets generation 2. When A answers late,
        // 1 differs from 2, so A's page is dropped.
        try{var page=await Provider.GetPageAsync(_query,request.Token);if(generation==_generation&&!request.IsCancellationRequested)_result=page with{Items=page.Items.Take(_query.PageSize).ToArray()};}
        catch(OperationCanceledException) when(request.IsCancellationRequested){}
        catch(Exception) {if(generation==_generation)_error=true;}
        finally{if(generation==_generation)_busy=false;}
    }
    /// <summary>
    /// Bumping the generation makes any fetch still running skip its writes once it completes.
    /// </summary>
    public override async ValueTask DisposeAsync(){_generation++;_request?.Cancel();_request?.Dispose();await base.DisposeAsync();}
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // On error, an alert and a retry button are rendered above the table, and the table still
        // shows the previous result.
        if(_error){__builder.OpenElement(0,"p");__builder.AddAttribute(1,"role","alert");__builder.AddContent(2,Text("LoadFailed"));__builder.CloseElement();__builder.OpenComponent<HiButton>(3);__builder.AddComponentParameter(19,"Localization",Localization);__builder.AddComponentParameter(4,"Text",Text("Retry"));__builder.AddComponentParameter(5,"Click",EventCallback.Factory.Create<MouseEventArgs>(this,ReloadAsync));__builder.CloseComponent();}
        // The table receives the normalized _query, not the raw Query parameter, and its Changed
        // events go through QueryAsync.
        __builder.OpenComponent<HiTable<TItem>>(6);__builder.AddComponentParameter(20,"Localization",Localization);__builder.AddComponentParameter(7,"Caption",Caption);__builder.AddComponentParameter(8,"Result",_result);__builder.AddComponentParameter(9,"Query",_query);__builder.AddComponentParameter(10,"Columns",Columns);__builder.AddComponentParameter(11,"RowKey",RowKey);__builder.AddComponentParameter(12,"CellText",CellText);__builder.AddComponentParameter(13,"CellTemplate",CellTemplate);__builder.AddComponentParameter(14,"Busy",_busy);__builder.AddComponentParameter(15,"Selectable",Selectable);__builder.AddComponentParameter(16,"SelectedKeys",SelectedKeys);__builder.AddComponentParameter(17,"SelectedKeysChanged",SelectedKeysChanged);__builder.AddComponentParameter(18,"Changed",EventCallback.Factory.Create<GridQuery>(this,QueryAsync));__builder.CloseComponent();
    }
}
#pragma warning restore BL0007
