/*
 * Renders one column cell, either a header cell or a body cell. Sortable headers delegate to
 * HiSortHeader and forward its sort changes. Body cells show the child content if given and
 * otherwise the text value.
 */
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiDataGridColumn : HiComponentBase
{
    [Parameter] public HiGridColumn Column{get;set;}=default!;
    [Parameter] public bool IsHeader{get;set;}
    [Parameter] public string? Value{get;set;}
    [Parameter] public HiSortDirection? Direction{get;set;}
    [Parameter] public bool Disabled{get;set;}
    [Parameter] public EventCallback<GridSort> Changed{get;set;}
    [Parameter] public RenderFragment? ChildContent{get;set;}
    /// <summary>
    /// Null means "none" and Ascending means "ascending"; every other direction maps to
    /// "descending". Body cells get null, so no aria-sort attribute is written.
    /// </summary>
    private string? SortName=>IsHeader?Direction switch{null=>"none",HiSortDirection.Ascending=>"ascending",_=>"descending"}:null;
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The early return keeps a header from also rendering a body cell.
        if(IsHeader){__builder.OpenElement(0,"th");__builder.AddAttribute(1,"scope","col");__builder.AddAttribute(2,"aria-sort",SortName);if(Column.Sortable){__builder.OpenComponent<HiSortHeader>(3);__builder.AddComponentParameter(14,"Localization",Localization);__builder.AddComponentParameter(4,"Label",Column.Label);__builder.AddComponentParameter(5,"Field",Column.Key);__builder.AddComponentParameter(6,"Direction",Direction);__builder.AddComponentParameter(7,"Changed",EventCallback.Factory.Create<GridSort>(this,Changed));__builder.AddComponentParameter(8,"Disabled",Disabled);__builder.CloseComponent();}else __builder.AddContent(9,Column.Label);__builder.CloseElement();return;}
        // data-hi-column carries the column key. ChildContent takes precedence over Value when
        // both are set.
        __builder.OpenElement(10,"td");__builder.AddAttribute(11,"data-hi-column",Column.Key);if(ChildContent!=null)__builder.AddContent(12,ChildContent);else __builder.AddContent(13,Value);__builder.CloseElement();
    }
}
