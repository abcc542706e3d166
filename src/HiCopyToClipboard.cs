/*
 * Button that copies the Text parameter through the shared script module's copyText function. It
 * shows a localized success or failure message in a status region and reports the boolean result
 * to the Copied callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Copies static text through the platform browser bridge and announces the result.
/// </summary>
public class HiCopyToClipboard : HiComponentBase
{
    /// <summary>Text to copy.</summary>
    [Parameter] public string Text { get; set; } = string.Empty;
    /// <summary>Localized button label.</summary>
    [Parameter] public string? Label { get; set; }
    /// <summary>Copy result callback.</summary>
    [Parameter] public EventCallback<bool> Copied { get; set; }

    /// <summary>
    /// Importing on first render warms the module cache, so a later click reuses it instead of
    /// importing first.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender) await ModuleAsync();
    }

    private string? _message;
    /// <summary>
    /// The message is set before Copied is invoked, so the next render shows the outcome whether or
    /// not the parent reacts.
    /// </summary>
    private async Task CopyAsync()
    {
        var result = await (await ModuleAsync()).InvokeAsync<bool>("copyText", Text);
        // base.Text is needed here because the Text parameter property hides the inherited lookup
        // method of the same name.
        _message = base.Text(result ? "Copied" : "CopyFailed");
        await Copied.InvokeAsync(result);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0,"span");__builder.AddAttribute(1,"class","hi-copy");
        __builder.OpenElement(2,"button");__builder.AddAttribute(3,"class","hi-button hi-button-secondary");__builder.AddAttribute(4,"type","button");__builder.AddAttribute(5,"onclick",EventCallback.Factory.Create<MouseEventArgs>(this,CopyAsync));__builder.AddContent(6,Label??base.Text("Copy"));__builder.CloseElement();
        // The status span stays empty until the first copy and then keeps the latest result until
        // another click.
        __builder.OpenElement(7,"span");__builder.AddAttribute(8,"role","status");__builder.AddContent(9,_message);__builder.CloseElement();
        __builder.CloseElement();
    }

}
