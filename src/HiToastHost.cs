/*
 * Shows the service's visible toasts, each as a HiToast keyed by message ID, followed by an
 * overflow count line when some toasts are not shown. The component subscribes to the service's
 * Changed event so it re-renders. When AdvanceTimers is set, it runs a loop that passes real
 * elapsed time to the service about every 100 ms. OnParametersSetAsync stops the loop whenever the
 * service instance changes or timers are switched off. OnAfterRenderAsync then starts a new loop
 * if none is running, and DisposeAsync unsubscribes and stops the loop for good.
 */
using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Diagnostics;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders visible toasts and advances their bounded animation timers.</summary>
public class HiToastHost : HiComponentBase
{
    /// <summary>Gets or initializes the notification state owner.</summary>
    [Parameter]
    public IHiToastService Service { get; set; } = new HiToastService();
    /// <summary>Gets or initializes whether this host advances toast lifetimes.</summary>
    [Parameter]
    public bool AdvanceTimers { get; set; } = true;
    [Parameter]
    public EventCallback<HiToastActionInvocation> ActionRequested { get; set; }

    private IHiToastService? _observed;
    private CancellationTokenSource? _lifetime;
    private Task? _timer;
    private bool _disposed;

    /// <inheritdoc />
    protected override async Task OnParametersSetAsync()
    {
        ArgumentNullException.ThrowIfNull(Service);

        // Stopping here means an old loop never advances a replaced service, and turning
        // AdvanceTimers off halts lifetimes right away.
        if (!ReferenceEquals(_observed, Service) || !AdvanceTimers)
        {
            await StopTimerAsync();
        }

        if (!ReferenceEquals(_observed, Service))
        {
            if (_observed is not null)
            {
                // Unsubscribes from the old instance so its changes no longer trigger renders of
                // this host.
                _observed.Changed -= Refresh;
            }

            _observed = Service;
            _observed.Changed += Refresh;
        }
    }

    /// <inheritdoc />
    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        // Starts a loop only when none is running. The _disposed check keeps a render that
        // completes after disposal from starting a new loop.
        if (AdvanceTimers && _timer is null && !_disposed)
        {
            _lifetime = new CancellationTokenSource();
            // The service is passed in, so the loop keeps advancing the instance it started with
            // even if the parameter changes.
            _timer = TickAsync(Service, _lifetime.Token);
        }

        return Task.CompletedTask;
    }

    private void Refresh()
    {
        if (!_disposed)
        {
            // Queues StateHasChanged on the component's dispatcher through InvokeAsync; the
            // returned task is not awaited.
            _ = InvokeAsync(StateHasChanged);
        }
    }

    private void Dismiss(string id) => Service.Dismiss(id);
    private void Pause((string Id, bool Paused) state) => Service.Pause(state.Id, state.Paused);

    private async Task TickAsync(IHiToastService service, CancellationToken cancellation)
    {
        // Measures real elapsed time rather than assuming 100 ms. If a delay and dispatch take 130
        // ms, Advance receives 130 ms.
        var clock = Stopwatch.StartNew();
        var previous = clock.Elapsed;
        try
        {
            while (true)
            {
                await Task.Delay(100, cancellation);
                var now = clock.Elapsed;
                await InvokeAsync(() =>
                {
                    // Checked again on the dispatcher, because cancellation or disposal can happen
                    // between the delay and this callback.
                    if (!cancellation.IsCancellationRequested && !_disposed)
                    {
                        service.Advance(now - previous);
                    }
                });
                previous = now;
            }
        }
        catch (OperationCanceledException) when (cancellation.IsCancellationRequested) { }
    }

    private async Task StopTimerAsync()
    {
        // The loop is cancelled and awaited before its token source is disposed; the loop's own
        // catch absorbs the cancellation.
        _lifetime?.Cancel();
        if (_timer is not null)
        {
            await _timer;
        }

        _lifetime?.Dispose();
        _lifetime = null;
        _timer = null;
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hi-toast-host");
        __builder.AddAttribute(2, "aria-label", Text("Notifications"));
        foreach (var item in Service.Visible)
        {
            __builder.OpenComponent<HiToast>(3);
            __builder.AddComponentParameter(4, nameof(HiToast.Message), item);
            __builder.AddComponentParameter(5, nameof(HiToast.Dismiss),
                EventCallback.Factory.Create<string>(this, Dismiss));
            __builder.AddComponentParameter(6, nameof(HiToast.PauseChanged),
                EventCallback.Factory.Create<(string Id, bool Paused)>(this, Pause));
            __builder.AddComponentParameter(7, nameof(HiToast.ActionRequested), ActionRequested);
            // Passes the host's Localization to each toast so it looks up text the same way.
            __builder.AddComponentParameter(8, nameof(Localization), Localization);
            // Keying by message ID keeps each HiToast instance, with its pending and focus state,
            // tied to its message as the list changes.
            __builder.SetKey(item.Id);
            __builder.CloseComponent();
        }

        if (Service.OverflowCount > 0)
        {
            __builder.OpenElement(9, "p");
            __builder.AddAttribute(10, "class", "hi-toast-overflow");
            __builder.AddAttribute(11, "role", "status");
            __builder.AddContent(12, Text("AdditionalMessages"));
            __builder.AddContent(13, ": ");
            __builder.AddContent(14, Service.OverflowCount);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }

    /// <inheritdoc />
    public override async ValueTask DisposeAsync()
    {
        // Makes repeated disposal a no-op.
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        if (_observed is not null)
        {
            _observed.Changed -= Refresh;
        }

        await StopTimerAsync();
        await base.DisposeAsync();
    }
}
