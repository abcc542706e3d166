using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Service-oriented card for introducing a health tool or operational service.</summary>
public class HiServiceCard : HiComponentBase
{
    /// <summary>Gets or sets the primary service title.</summary>
    [Parameter]
    public string? Title { get; set; }

    /// <summary>Gets or sets concise service description text.</summary>
    [Parameter]
    public string? Description { get; set; }

    /// <summary>Gets or sets a decorative icon URL validated by the card composition.</summary>
    [Parameter]
    public string? Icon { get; set; }

    /// <summary>Gets or sets an optional navigation destination.</summary>
    [Parameter]
    public string? Href { get; set; }

    /// <summary>Gets or sets a status label.</summary>
    [Parameter]
    public string? Status { get; set; }

    /// <summary>Gets or sets metric, note, or custom content.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>Gets or sets action content rendered in the card actions slot.</summary>
    [Parameter]
    public RenderFragment? Actions { get; set; }

    /// <summary>
    /// Passes every parameter through to HiCard unchanged, without checking Icon or Href itself.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiCard>(0);
        __builder.AddComponentParameter(12, "Localization", Localization);
        __builder.AddComponentParameter(1, "Id", Id);
        __builder.AddComponentParameter(2, "Class", Class);
        __builder.AddComponentParameter(3, "Title", Title);
        __builder.AddComponentParameter(4, "Description", Description);
        __builder.AddComponentParameter(5, "Icon", Icon);
        __builder.AddComponentParameter(6, "Href", Href);
        __builder.AddComponentParameter(7, "Status", Status);
        __builder.AddComponentParameter(8, "Actions", Actions);
        // This component renders no element of its own, so extra attributes are forwarded for
        // HiCard to place.
        __builder.AddComponentParameter(9, "AdditionalAttributes", SafeAttributes);
        // A null ChildContent renders nothing inside the card.
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)(__builder2 => __builder2.AddContent(11, ChildContent)));
        __builder.CloseComponent();
    }
}
