using Microsoft.AspNetCore.Components;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Card of quick actions that passes every parameter straight through to HiCard.
/// </summary>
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

protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
    {
        __builder.OpenComponent<global::LanbeZa.UI.Blazor.Components.HiCard>(0);
        __builder.AddComponentParameter(12, "Localization", Localization);
        __builder.AddComponentParameter(1, "Id", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Id));
        __builder.AddComponentParameter(2, "Class", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Class));
        __builder.AddComponentParameter(3, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Title));
        __builder.AddComponentParameter(4, "Description", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Description));
        __builder.AddComponentParameter(5, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Icon));
        __builder.AddComponentParameter(6, "Href", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Href));
        __builder.AddComponentParameter(7, "Status", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Status));
        __builder.AddComponentParameter(8, "Actions", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.RenderFragment>(Actions));
        // Filtered extra attributes are handed to HiCard as a parameter, and HiCard decides where
        // they land.
        __builder.AddComponentParameter(9, "AdditionalAttributes", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IReadOnlyDictionary<System.String,System.Object>>(SafeAttributes));
        // ChildContent is wrapped in a new fragment. A null ChildContent renders nothing inside
        // the card.
        __builder.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(11, ChildContent);
        }
        ));
        __builder.CloseComponent();
    }
}
}
