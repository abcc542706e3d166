/*
 * Combines a primary HiButton and a HiDropdownButton inside one wrapper div, passing the same
 * Disabled, Busy and Localization values to both so the two halves share state. A click on the
 * primary half raises Click, and a choice from the menu raises Selected with the string the
 * dropdown reports. Extra attributes go to the wrapper only, not to either inner button.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Models;

/// <summary>Groups a primary action with a dropdown.</summary>
public class HiSplitButton : HiComponentBase
{
    /// <summary>Text displayed on the primary action button.</summary>
    [Parameter] public string Text { get; set; } = "Action";
    /// <summary>Click.</summary>
    [Parameter] public EventCallback Click { get; set; }
    /// <summary>Id for the primary action.</summary>
    [Parameter] public string ActionId { get; set; } = "primary";
    /// <summary>Accessible label of the menu button.</summary>
    [Parameter] public string Label { get; set; } = "Actions";
    /// <summary>Menu items.</summary>
    [Parameter] public IReadOnlyList<HiActionItem> Items { get; set; } = Array.Empty<HiActionItem>();
    /// <summary>Disabled.</summary>
    [Parameter] public bool Disabled { get; set; }
    /// <summary>Busy.</summary>
    [Parameter] public bool Busy { get; set; }
    /// <summary>Selected.</summary>
    [Parameter] public EventCallback<string> Selected { get; set; }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", this.Id);
        builder.AddAttribute(2, "class", this.Css("hi-split-button"));
        builder.AddMultipleAttributes(3, this.SafeAttributes);
        builder.OpenComponent<HiButton>(4);
        builder.AddComponentParameter(16, "Localization", Localization);
        builder.AddComponentParameter(5, "Text", this.Text);
        builder.AddComponentParameter(6, "ActionId", this.ActionId);
        builder.AddComponentParameter(7, "Disabled", this.Disabled);
        builder.AddComponentParameter(8, "Busy", this.Busy);
        // Click takes no arguments, so it is re-wrapped as an EventCallback<MouseEventArgs> with
        // this component as receiver; the inner button can then pass mouse arguments, which Click
        // does not use.
        builder.AddComponentParameter(9, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, this.Click));
        builder.CloseComponent();
        builder.OpenComponent<HiDropdownButton>(10);
        builder.AddComponentParameter(17, "Localization", Localization);
        builder.AddComponentParameter(11, "Label", this.Label);
        builder.AddComponentParameter(12, "Items", this.Items);
        builder.AddComponentParameter(13, "Disabled", this.Disabled);
        builder.AddComponentParameter(14, "Busy", this.Busy);
        // Selected is re-wrapped with this component as receiver, so the string from the dropdown
        // reaches the parent unchanged.
        builder.AddComponentParameter(15, "Selected", EventCallback.Factory.Create<string>(this, this.Selected));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
