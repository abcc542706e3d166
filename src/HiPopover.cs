/*
 * Renders a trigger button and a native auto popover, and keeps a JavaScript controller in step
 * with the Open parameter. The controller is created once after the first render, receives Open
 * after every render, reports user toggles back through ToggledAsync to OpenChanged, and is
 * destroyed on disposal.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

public class HiPopover : HiComponentBase{IJSObjectReference? _controller;
DotNetObjectReference<HiPopover>? _reference;
[Parameter]
public string Trigger{get;set;}="Details";
[Parameter]
public string Placement{get;set;}="bottom";
[Parameter]
public bool Open{get;set;}
[Parameter]
public EventCallback<bool> OpenChanged{get;set;}
[Parameter]
public RenderFragment? ChildContent{get;set;}

protected override async Task OnAfterRenderAsync(bool firstRender)
{if(firstRender){_reference=DotNetObjectReference.Create(this);_controller=await(await ModuleAsync()).InvokeAsync<IJSObjectReference>("createPopover",Id,_reference,Placement);}
if(_controller is not null)await _controller.InvokeVoidAsync("update",Open);
}

/// <summary>
/// Called from JavaScript through the object reference; it only raises OpenChanged, leaving the
/// parent to pass Open back.
/// </summary>
[JSInvokable]public Task ToggledAsync(bool open)=>OpenChanged.InvokeAsync(open);

/// <summary>
/// A closed JavaScript connection is ignored so disposal can finish; the .NET reference is released
/// after the controller is gone.
/// </summary>
public override async ValueTask DisposeAsync(){if(_controller is not null)try{await _controller.InvokeVoidAsync("destroy");await _controller.DisposeAsync();}catch(JSDisconnectedException){}
_reference?.Dispose();await base.DisposeAsync();}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "id", Id);
    __builder.AddAttribute(2, "class", Css("hi-popover-container"));
    __builder.OpenElement(3, "button");
    __builder.AddAttribute(4, "id", (Id+"-trigger"));
    __builder.AddAttribute(5, "class", "hi-button hi-button-secondary");
    __builder.AddAttribute(6, "type", "button");
    __builder.AddAttribute(7, "popovertarget", (Id+"-content"));
    __builder.AddContent(8, Trigger);
    __builder.CloseElement();
    __builder.OpenElement(9, "div");
    __builder.AddAttribute(10, "id", (Id+"-content"));
    __builder.AddAttribute(11, "class", "hi-popover");
    __builder.AddAttribute(12, "popover", "auto");
    __builder.AddAttribute(13, "aria-label", Trigger);
    __builder.AddContent(14, ChildContent);
    __builder.CloseElement();
    __builder.CloseElement();
}
}
