using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Globalization;

namespace LanbeZa.UI.Blazor.Components;

public abstract class HiChartBase : HiComponentBase
{
    [Parameter] public ChartModel Model { get; set; } = new();
    [Parameter] public HiChartOptions Options { get; set; } = new();
    [Parameter] public string AccessibleSummary { get; set; } = string.Empty;
    protected ChartModel Data { get; private set; } = new(); private IJSObjectReference? _chart; private Task? _creating; private bool _disposed;
    protected abstract HiChartKind Kind { get; }
    /// <summary>
    /// Null values show the NoData text. Format defaults to G in the current culture.
    /// </summary>
    protected string FormatValue(double? value) => value?.ToString(Model.Format ?? "G", CultureInfo.CurrentCulture) ?? Text("NoData");
    /// <summary>
    /// Validation runs before normalization, so Data only holds models that passed it. A blank
    /// summary throws.
    /// </summary>
    protected override void OnParametersSet() { if (string.IsNullOrWhiteSpace(AccessibleSummary)) throw new ArgumentException("An accessible chart summary is required."); HiChartData.Validate(Model, Options, Kind); Data = HiChartData.Normalize(Model); }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The chart is created once, on a canvas with the id suffix -canvas. Later renders, also
        // those that come while it is being created, wait for it and push the new Data and Options.
        if (_creating is null) await (_creating = CreateAsync());
        else { await _creating; if (!_disposed && _chart is not null) await _chart.InvokeVoidAsync("update", Data, Options); }
    }
    /// <summary>
    /// Disposal may come while the module loads, when the canvas is gone: no chart is created then,
    /// and disposal runs again for what the awaits made.
    /// </summary>
    private async Task CreateAsync()
    {
        var module = await ModuleAsync();
        if (!_disposed) _chart = await module.InvokeAsync<IJSObjectReference>("createChart", $"{Id}-canvas", Kind.ToString().ToLowerInvariant(), Data, Options);
        if (_disposed) await DisposeAsync();
    }
    /// <summary>
    /// Disconnection errors are ignored because the browser side is already gone, and base disposal
    /// still runs.
    /// </summary>
    public override async ValueTask DisposeAsync() { _disposed = true; if (_chart is not null) { try { await _chart.InvokeVoidAsync("destroy"); await _chart.DisposeAsync(); } catch (JSDisconnectedException) {} } await base.DisposeAsync(); }
}
