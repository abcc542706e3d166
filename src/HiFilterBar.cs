using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;
/// <summary>Accessible search filter bar with child filter controls.</summary>
public class HiFilterBar : HiComponentBase
{
    /// <summary>Gets or sets the search input value.</summary>
    [Parameter] public string? Value { get; set; }
    /// <summary>Gets or sets the value callback.</summary>
    [Parameter] public EventCallback<string?> ValueChanged { get; set; }
    /// <summary>Gets or sets the search input label.</summary>
    [Parameter] public string Label { get; set; } = "Filter";
    /// <summary>Gets or sets the grid filter field.</summary>
    [Parameter] public string Field { get; set; } = "search";
    /// <summary>Notifies when the search value changes.</summary>
    [Parameter] public EventCallback<GridFilter> Changed { get; set; }
    /// <summary>Gets or sets whether the search is disabled.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Gets or sets the child filters.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>
    /// A null search text becomes an empty string, so the GridFilter value is never null.
    /// </summary>
    private Task FilterAsync(string? value)=>Changed.InvokeAsync(new GridFilter { Field = Field, Value = value ?? string.Empty });
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hi-filter-bar");
        // Search landmark named by Label. The same text also labels the inner search field.
        __builder.AddAttribute(2, "role", "search");
        __builder.AddAttribute(3, "aria-label", Label);
        __builder.OpenComponent<HiSearchField>(4);
        __builder.AddComponentParameter(11, "Localization", Localization);
        __builder.AddComponentParameter(5, "Label", Label);
        __builder.AddComponentParameter(6, "Value", Value);
        // Two-way binding is forwarded separately from the GridFilter notification, so a consumer
        // can use either or both.
        __builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChanged));
        __builder.AddComponentParameter(8, "Changed", EventCallback.Factory.Create<string>(this, FilterAsync));
        __builder.AddComponentParameter(9, "Disabled", Disabled);
        __builder.CloseComponent();
        __builder.AddContent(10, ChildContent);
        __builder.CloseElement();
    }
}
