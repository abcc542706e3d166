/*
 * Shows a labelled select with three theme choices and applies the chosen theme through the
 * setTheme function of the JavaScript module that ModuleAsync returns. OnParametersSet rejects any
 * SelectedId other than light, dark or system. After every render the current SelectedId is
 * applied again, while a user's choice is applied at once and reported to the parent through
 * Changed.
 */
using System;
using System.Threading.Tasks;
using LanbeZa.UI.Core.Accessibility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Represents a theme selector component.
/// </summary>
public class HiThemeSelector : HiComponentBase
{
    /// <summary>
    /// Gets or sets the label parameter.
    /// </summary>
    [Parameter]
    public string Label { get; set; } = "Theme";

    /// <summary>
    /// Gets or sets the selected id parameter.
    /// </summary>
    [Parameter]
    public string SelectedId { get; set; } = "light";

    /// <summary>
    /// Gets or sets the changed parameter.
    /// </summary>
    [Parameter]
    public EventCallback<string> Changed { get; set; }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Checked on every parameter set; the pattern match is case-sensitive, so for example
        // "Dark" with a capital letter throws.
        if (SelectedId is not ("light" or "dark" or "system"))
        {
            throw new ArgumentException("Theme must be light, dark or system.");
        }
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after each render, not only the first, so the page theme follows SelectedId
        // whenever the parent changes it.
        await (await ModuleAsync()).InvokeVoidAsync("setTheme", SelectedId);
    }

    private async Task SelectAsync(ChangeEventArgs args)
    {
        var value = args.Value?.ToString();
        // A value outside the three known ids is ignored: nothing is applied and Changed is not
        // raised.
        if (value is not ("light" or "dark" or "system"))
        {
            return;
        }

        // The theme is applied before the parent is told. SelectedId is not changed here, so the
        // next render reapplies whatever SelectedId the parent then passes.
        await (await ModuleAsync()).InvokeVoidAsync("setTheme", value);
        await Changed.InvokeAsync(value);
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-theme-selector"));
        __builder.OpenElement(3, "label");
        __builder.AddAttribute(4, "for", Id + "-select");
        __builder.AddContent(5, Label);
        __builder.CloseElement();
        __builder.OpenElement(6, "select");
        __builder.AddAttribute(7, "id", Id + "-select");
        __builder.AddAttribute(8, "class", "hi-input");
        // Setting value on the select marks the option with the matching value as selected.
        __builder.AddAttribute(9, "value", SelectedId);
        __builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectAsync));
        __builder.OpenElement(11, "option");
        __builder.AddAttribute(12, "value", "light");
        __builder.AddContent(13, Text("ThemeLight"));
        __builder.CloseElement();
        __builder.OpenElement(14, "option");
        __builder.AddAttribute(15, "value", "dark");
        __builder.AddContent(16, Text("ThemeDark"));
        __builder.CloseElement();
        __builder.OpenElement(17, "option");
        __builder.AddAttribute(18, "value", "system");
        __builder.AddContent(19, Text("ThemeSystem"));
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
