/*
 * Renders a focusable alert region holding the Blazor ValidationSummary for the cascaded
 * EditContext plus any errors passed in directly. It listens for validation requests on that
 * context, marks a focus as pending and re-renders; after that render it focuses itself through
 * the JS module, but only if errors or validation messages exist.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

public class HiValidationSummary : HiComponentBase
{
    [Parameter] public IReadOnlyList<string> Errors { get; set; } = [];
    [Parameter] public string? Label { get; set; }
    [CascadingParameter] public EditContext? EditContext { get; set; }
    /// <summary>
    /// The context currently subscribed to, kept so the handler can be removed when the cascade
    /// changes or on disposal.
    /// </summary>
    EditContext? _subscribed;
    bool _pending, _disposed;
    protected override void OnParametersSet()
    {
        // Same instance means the subscription is already in place; a new one is unhooked from the
        // old context first so the handler is never attached twice.
        if (ReferenceEquals(_subscribed, EditContext)) return;
        if (_subscribed is not null) _subscribed.OnValidationRequested -= Requested;
        _subscribed = EditContext;
        if (_subscribed is not null) _subscribed.OnValidationRequested += Requested;
    }
    void Requested(object? sender, ValidationRequestedEventArgs args)
    {
        _pending = true;
        // InvokeAsync runs the re-render on the component's dispatcher; after disposal no render
        // is queued.
        if (!_disposed) _ = InvokeAsync(StateHasChanged);
    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!_pending) return;
        _pending = false;
        // A request that finds nothing wrong, e.g. no Errors and no messages on the context,
        // clears the flag without moving focus.
        if (Errors.Count == 0 && !(EditContext?.GetValidationMessages().Any() ?? false)) return;
        await (await ModuleAsync()).InvokeVoidAsync("focusElement", Id);
    }
    public override async ValueTask DisposeAsync()
    {
        // Set first so a request arriving during disposal queues no render.
        _disposed = true;
        if (_subscribed is not null) _subscribed.OnValidationRequested -= Requested;
        await base.DisposeAsync();
    }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", "hi-validation-summary");
        __builder.AddAttribute(3, "role", "alert");
        // Tabindex -1 lets the script focus the region without putting it in the tab order.
        __builder.AddAttribute(4, "tabindex", "-1");
        __builder.AddAttribute(5, "aria-label", Label ?? Text("ValidationSummary"));
        // Only added when a context cascades, since Blazor's ValidationSummary reads messages from
        // that EditContext.
        if (EditContext is not null) { __builder.OpenComponent<ValidationSummary>(6); __builder.CloseComponent(); }
        if (Errors.Count > 0)
        {
            __builder.OpenElement(7, "ul");
            foreach (var error in Errors) { __builder.OpenElement(8, "li"); __builder.AddContent(9, error); __builder.CloseElement(); }
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
