/*
 * Renders ChildContent when Allowed is true and NotAllowed otherwise, adding no wrapping element
 * of its own, so the choice rests entirely on the Allowed value passed in.
 */
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiPermissionView : HiComponentBase{[Parameter]
public bool Allowed{get;set;}
[Parameter]
public RenderFragment? ChildContent{get;set;}
[Parameter]
public RenderFragment? NotAllowed{get;set;}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    if(Allowed){
        __builder.AddContent(0, ChildContent);}
    else{
        __builder.AddContent(1, NotAllowed);}
}
}
