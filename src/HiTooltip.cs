/*
 * Renders a trigger button and a tooltip span, linked through aria-describedby, that is hidden
 * unless _open is set. Mouse enter, focus in and click open the tooltip. Mouse leave, focus out,
 * Escape and script close it; script closes it through DismissAsync after observeDismiss is
 * registered on the first render. DisposeAsync releases that script handle before the .NET
 * reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Accessible tooltip showing adjacent trigger content on hover or focus.</summary>
public class HiTooltip : HiComponentBase
{
    /// <summary>Gets or initializes the trigger content shown by default.</summary>
    [Parameter]
    public string Trigger { get; set; } = "Info";
    /// <summary>Gets or initializes tooltip text shown beside or below the trigger content.</summary>
    [Parameter]
    public string Content { get; set; } = string.Empty;
    private bool _open;
    private IJSObjectReference? _dismiss;
    private DotNetObjectReference<HiTooltip>? _reference;

    /// <summary>
    /// Runs as an event callback, so the component re-renders after Escape closes the tooltip.
    /// </summary>
    private void Key(KeyboardEventArgs args)
    {
        if (args.Key == "Escape")
        {
            _open = false;
        }
    }

    /// <summary>
    /// Script calls this outside a UI event, so it switches to the dispatcher with InvokeAsync and
    /// requests a render itself.
    /// </summary>
    [JSInvokable]
    public Task DismissAsync() => InvokeAsync(() => { _open = false; StateHasChanged(); });

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The reference lets script call DismissAsync; DisposeAsync releases it.
            _reference = DotNetObjectReference.Create(this);
            // The handle from observeDismiss is kept so DisposeAsync can call its dispose
            // function.
            _dismiss = await (await ModuleAsync()).InvokeAsync<IJSObjectReference>(
                "observeDismiss", Id, _reference);
        }
    }

    /// <inheritdoc />
    public override async ValueTask DisposeAsync()
    {
        if (_dismiss is not null)
        {
            // JSDisconnectedException is ignored, so disposal still releases the reference and the
            // base class.
            try { await _dismiss.InvokeVoidAsync("dispose"); await _dismiss.DisposeAsync(); }
            catch (JSDisconnectedException) { }
        }

        _reference?.Dispose();
        await base.DisposeAsync();
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", "hi-tooltip-wrap");
        __builder.AddAttribute(3, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, () => _open = true));
        __builder.AddAttribute(4, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this, () => _open = false));
        __builder.AddAttribute(5, "onfocusin", EventCallback.Factory.Create<FocusEventArgs>(this, () => _open = true));
        __builder.AddAttribute(6, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, () => _open = false));
        __builder.AddAttribute(7, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, Key));
        __builder.OpenElement(8, "button");
        __builder.AddAttribute(9, "class", "hi-button hi-button-secondary");
        __builder.AddAttribute(10, "type", "button");
        // The ID Id + "-tip" matches the id on the tooltip span, which links the description to
        // the trigger.
        __builder.AddAttribute(11, "aria-describedby", Id + "-tip");
        // A click only opens the tooltip and does not toggle it, so a click after hovering leaves
        // it open.
        __builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _open = true));
        
        __builder.AddContent(13, Trigger);
        __builder.CloseElement();
        __builder.AddMarkupContent(14, "\r\n");
        __builder.OpenElement(15, "span");
        __builder.AddAttribute(16, "class", "hi-tooltip");
        __builder.AddAttribute(17, "id", Id + "-tip");
        __builder.AddAttribute(18, "role", "tooltip");
        // A false value omits the hidden attribute in Blazor, so the tooltip is shown only while
        // _open is true.
        __builder.AddAttribute(19, "hidden", !_open);
        
        __builder.AddContent(20, Content);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
