/*
 * Checks that each chart component draws through the chart JS module and pairs its canvas with a
 * data table. The constructor sets up that module and the createChart reference it returns in
 * loose mode, so calls on the created chart succeed without their own setup. One check renders
 * every chart kind through Draws. Another holds all JS calls until it releases them, to see what
 * happens when the model changes while the chart is being created.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Tests;

public class ChartTests : BunitContext
{
    /// <summary>
    /// Two labels and one series whose second value is missing, so the table must show the no-data
    /// text for Tue.
    /// </summary>
    private static readonly ChartModel Visits = new() { Labels = ["Mon", "Tue"], Series = [new() { Label = "Visits", Values = [3, null] }] };
    private readonly BunitJSModuleInterop _module, _created;

    public ChartTests()
    {
        _module = JSInterop.SetupModule(Module.Url);
        // The fields keep both the module and the created chart's reference, so the checks can
        // count createChart calls and read the updates sent to the chart.
        _created = _module.SetupModule("createChart", _ => true);
        _created.Mode = JSRuntimeMode.Loose;
    }

    [Fact]
    public void ChartsDrawOnCanvasWithADataTableAndRefuseAnInvalidModel()
    {
        Draws<HiLineChart>("line");
        Draws<HiBarChart>("bar");
        Draws<HiPieChart>("pie");
        Draws<HiDoughnutChart>("doughnut");
        Draws<HiGaugeChart>("gauge");
        Draws<HiHeatmap>("heatmap");
        Draws<HiSparkline>("sparkline");
        Draws<HiTimeSeriesChart>("timeseries");
        // Three labels against a series of two values is refused. So is a model rendered without
        // an AccessibleSummary.
        Assert.Throws<ArgumentException>(() => Render<HiBarChart>(p => p.Add(x => x.AccessibleSummary, "Visits").Add(x => x.Model, Visits with { Labels = ["Mon", "Tue", "Wed"] })));
        Assert.Throws<ArgumentException>(() => Render<HiBarChart>(p => p.Add(x => x.Model, Visits)));
        // Eight draws ran above, so a count of eight means neither refused render reached
        // createChart.
        Assert.Equal(8, _module.Invocations["createChart"].Count);
    }

    // A model passed while the chart's module is still loading
    [Fact]
    public void ChartCreatedOnceTakesAModelPassedDuringCreation()
    {
        // The held runtime replaces the default runtime, so createChart and every call after it
        // wait for Release.
        var held = new HeldRuntime(JSInterop.JSRuntime);
        Services.AddSingleton<IJSRuntime>(held);
        var chart = Render<HiBarChart>(p => p.Add(x => x.AccessibleSummary, "Visits").Add(x => x.Model, Visits));
        // The model changes while creation is still held. Once released, the chart must send this
        // model as one update and must not be created a second time.
        chart.Render(p => p.Add(x => x.Model, Visits with { Labels = ["Wed", "Thu"] }));
        held.Release.SetResult();
        // The held calls go on outside the renderer, so no render tells when the update is sent.
        Assert.True(SpinWait.SpinUntil(() => _created.Invocations["update"].Count > 0, TimeSpan.FromSeconds(5)));
        Assert.Equal(["Wed", "Thu"], Assert.IsType<ChartModel>(_created.Invocations["update"].Single().Arguments[0]).Labels);
        Assert.Single(_module.Invocations["createChart"]);
    }

    private void Draws<TChart>(string kind) where TChart : HiChartBase
    {
        var chart = Render<TChart>(p => p.Add(x => x.AccessibleSummary, "Visits per day").Add(x => x.Model, Visits));
        var canvas = chart.Find("canvas");
        Assert.Equal(chart.Find("table").Id, canvas.GetAttribute("aria-describedby"));
        // Table cells come in row order, label then value, and the null value shows as the no-data
        // text.
        Assert.Equal(["Mon", "3", "Tue", CoreText.NoData], chart.FindAll("tbody th, tbody td").Select(c => c.TextContent));
        var call = _module.Invocations["createChart"].Last();
        // The first two arguments are the canvas id and the kind name. The third carries the
        // model.
        Assert.Equal([canvas.Id, kind], call.Arguments.Take(2));
        Assert.Equal(Visits.Labels, Assert.IsType<ChartModel>(call.Arguments[2]).Labels);
    }

    /// <summary>Holds every call until Release completes, as a slow link does.</summary>
    private sealed class HeldRuntime(IJSRuntime inner) : IJSRuntime
    {
        public TaskCompletionSource Release { get; } = new();
        /// <summary>
        /// Each call waits for Release and then goes on to the wrapped runtime. The overload below
        /// drops its token and takes this same path.
        /// </summary>
        public async ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args) { await Release.Task; return await inner.InvokeAsync<TValue>(identifier, args); }
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args) => InvokeAsync<TValue>(identifier, args);
    }
}
