/*
 * Wraps HiCard: every parameter, the Id and Class, and the filtered attributes are forwarded
 * unchanged, and ChildContent is passed through as the card's own child content.
 */
using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

public class HiQuickActions : HiComponentBase{[Parameter]
public string? Title{get;set;}
[Parameter]
public string? Description{get;set;}
[Parameter]
public string? Icon{get;set;}
[Parameter]
public string? Href{get;set;}
[Parameter]
public string? Status{get;set;}
[Parameter]
public RenderFragment? ChildContent{get;set;}
[Parameter]
public RenderFragment? Actions{get;set;}

protected override void BuildRenderTree(RenderTreeBuilder __builder) {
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
        // SafeAttributes from the base class go to the card as its AdditionalAttributes, so extra
        // attributes set on this component land on the card.
        __builder.AddComponentParameter(9, "AdditionalAttributes", SafeAttributes);
        __builder.AddAttribute(10, "ChildContent", (RenderFragment)((__builder2) => {
            // Wrapped in a new fragment rather than passed directly, so the card always receives a
            // non-null ChildContent.
            __builder2.AddContent(11, ChildContent);
        }
        ));
        __builder.CloseComponent();
    }
}
}
