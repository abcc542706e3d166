/*
 * Checks that the numeric, currency and slider inputs keep their Min and Max bounds. The numeric
 * field is bound inside an EditForm, so text that fails to parse or falls out of range becomes a
 * validation message and leaves the model unchanged. The second test expects a Min above Max to
 * throw when the component renders.
 */
using Microsoft.AspNetCore.Components.Forms;

namespace LanbeZa.UI.Blazor.Tests;

public class NumberFieldTests : BunitContext
{
    private sealed class Model { public decimal? Amount { get; set; } }

    [Fact]
    public void NumberFieldsKeepBoundsAndRefuseInvalidText()
    {
        var model = new Model();
        // The EditForm gives the field an EditContext for messages; Bind supplies Value,
        // ValueChanged and ValueExpression together.
        var form = Render<EditForm>(p => p.Add(x => x.Model, model).Add<HiNumericField, EditContext>(x => x.ChildContent, _ => f => f
            .Add(x => x.Label, "Amount").Add(x => x.Min, 0m).Add(x => x.Max, 10m).Bind(x => x.Value, model.Amount, v => model.Amount = v, () => model.Amount)));
        var input = form.Find("input");
        // With no step given, step defaults to "1".
        Assert.Equal(("0", "10", "1"), (input.GetAttribute("min"), input.GetAttribute("max"), input.GetAttribute("step")));
        form.Find("input").Change("7.5");
        Assert.Equal(7.5m, model.Amount);
        // "12" exceeds Max 10 and "abc" does not parse; both keep 7.5, show the same message and
        // set aria-invalid.
        foreach (var bad in new[] { "12", "abc" })
        {
            form.Find("input").Change(bad);
            Assert.Equal(7.5m, model.Amount);
            Assert.Equal("The value is not valid.", form.Find(".hi-field-errors li").TextContent);
            Assert.Equal("true", form.Find("input").GetAttribute("aria-invalid"));
        }

        // The currency field defaults to a step of 0.01.
        Assert.Equal("0.01", Render<HiCurrencyField>(p => p.Add(x => x.Label, "Price")).Find("input").GetAttribute("step"));

        decimal? level = 5m;
        var slider = Render<HiSlider>(p => p.Add(x => x.Label, "Level").Add(x => x.Min, 0m).Add(x => x.Max, 10m).Bind(x => x.Value, level, v => level = v));
        Assert.Equal("range", slider.Find("input").GetAttribute("type"));
        // 11 is above Max 10 and is dropped, so level stays 5 even without an EditForm.
        slider.Find("input").Change("11");
        Assert.Equal(5m, level);
        slider.Find("input").Change("3");
        Assert.Equal(3m, level);
    }

    // A minimum above the maximum is refused
    [Fact]
    public void NumberFieldsRefuseMinAboveMax()
    {
        // Min 5 with Max 3 throws ArgumentException at render.
        Assert.Throws<ArgumentException>(() => Render<HiNumericField>(p => p.Add(x => x.Label, "Amount").Add(x => x.Min, 5m).Add(x => x.Max, 3m)));
        Assert.Throws<ArgumentException>(() => Render<HiSlider>(p => p.Add(x => x.Label, "Level").Add(x => x.Min, 5m).Add(x => x.Max, 3m)));
    }
}
