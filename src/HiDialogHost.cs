using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace LanbeZa.UI.Blazor.Components;
/// <summary>Renders the active dialog from an injected or supplied dialog service.</summary>
/// <example>
/// <code language="cshtml">
///&lt;HiDialogHost Service="@DialogService" Execute="@Execute"&gt;&lt;App /&gt;&lt;/HiDialogHost&gt;
/// </code>
/// </example>
public class HiDialogHost : HiComponentBase
{
    private IHiDialogService? _subscribed;
    private bool _disposed;

    /// <summary>Initializes a host with a default dialog service instead of requiring DI registration.</summary>
    [Parameter] public IHiDialogService Service { get; set; } = new HiDialogService();
    /// <summary>Gets or sets the framework action dispatcher.</summary>
    [Parameter] public Func<HiDialogAction, CancellationToken, Task<bool>>? Execute { get; set; }
    /// <summary>Gets or sets content rendered below the active dialog.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Subscribes to dialog-state changes when the service instance changes.</summary>
    protected override void OnParametersSet()
    {
        // Subscribe again only when a different service instance arrives. Re-adding Refresh for
        // the same instance would attach it twice, so each change would render twice.
        if (!ReferenceEquals(_subscribed, Service))
        {
            // Detach from the previous service so its changes no longer re-render this host.
            if (_subscribed != null) _subscribed.Changed -= Refresh;
            _subscribed = Service;
            _subscribed.Changed += Refresh;
        }
    }

    /// <summary>
    /// Changed may be raised outside the renderer's context, so InvokeAsync marshals the render.
    /// Renders requested after disposal are dropped.
    /// </summary>
    private void Refresh() { if (!_disposed) _ = InvokeAsync(StateHasChanged); }
    private void Complete(DialogResult result) => Service.Complete(result);

    /// <summary>Removes the subscription and clears orphaned dialog state.</summary>
    public override async ValueTask DisposeAsync()
    {
        // Set before unsubscribing so a Changed event raised during teardown does not queue a
        // render.
        _disposed = true;
        if (_subscribed != null)
        {
            _subscribed.Changed -= Refresh;
            // The service is cleared even when the caller supplied it, so a dialog still pending
            // in it is dropped along with the host.
            _subscribed.Clear();
        }
        await base.DisposeAsync();
    }

    /// <summary>Builds the host content.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        var request = Service.Current;
        if (request != null) { __builder.OpenComponent<HiDialog>(0);__builder.AddComponentParameter(7,"Localization",Localization);
    __builder.AddComponentParameter(1, "Request", request);
    __builder.AddComponentParameter(2, "Open", true);
    __builder.AddComponentParameter(3, "Execute", Execute);
    __builder.AddComponentParameter(4, "Completed", EventCallback.Factory.Create<DialogResult>(this, Complete));
    // Keying by request Id makes a new request replace the HiDialog instance instead of reusing
    // the previous dialog's state.
    __builder.SetKey(request.Id);
    __builder.CloseComponent();
     }
        // The wrapped content is rendered with or without a dialog, below it and not inside it.
        __builder.AddContent(6, ChildContent);
    }
}
