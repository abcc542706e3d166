namespace LanbeZa.UI.Blazor.Tests;

public class ChartTests : BunitContext
{
    private static readonly ChartModel Visits = new() { Labels = ["Mon", "Tue"], Series = [new() { Label = "Visits", Values = [3, null] }] };
    private readonly BunitJSModuleInterop _module;

    public ChartTests()
    {
        _module = JSInterop.SetupModule(Module.Url);
        _module.SetupModule("createChart", _ => true).Mode = JSRuntimeMode.Loose;
    }

    // Job 27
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
        Assert.Throws<ArgumentException>(() => Render<HiBarChart>(p => p.Add(x => x.AccessibleSummary, "Visits").Add(x => x.Model, Visits with { Labels = ["Mon", "Tue", "Wed"] })));
        Assert.Throws<ArgumentException>(() => Render<HiBarChart>(p => p.Add(x => x.Model, Visits)));
        Assert.Equal(8, _module.Invocations["createChart"].Count);
    }

    private void Draws<TChart>(string kind) where TChart : HiChartBase
    {
        var chart = Render<TChart>(p => p.Add(x => x.AccessibleSummary, "Visits per day").Add(x => x.Model, Visits));
        var canvas = chart.Find("canvas");
        Assert.Equal(chart.Find("table").Id, canvas.GetAttribute("aria-describedby"));
        Assert.Equal(["Mon", "3", "Tue", CoreText.NoData], chart.FindAll("tbody th, tbody td").Select(c => c.TextContent));
        var call = _module.Invocations["createChart"].Last();
        Assert.Equal([canvas.Id, kind], call.Arguments.Take(2));
        Assert.Equal(Visits.Labels, Assert.IsType<ChartModel>(call.Arguments[2]).Labels);
    }
}
