using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace LanbeZa.UI.Blazor.Components;
/// <summary>Renders an accessible side panel backed by the canonical dialog primitive.</summary>
/// <example>
/// <code language="cshtml">
///&lt;HiDrawer @bind-Open="@Open" Title="Filters" Position="start"&gt;@FilterForm&lt;/HiDrawer&gt;
/// </code>
/// </example>
public class HiDrawer : HiComponentBase
{
    /// <summary>Gets or sets the drawer title.</summary>
    [Parameter] public string Title { get; set; } = "Drawer";
    /// <summary>Gets or sets the visible state.</summary>
    [Parameter] public bool Open { get; set; }
    /// <summary>Receives visible-state changes for <c>@bind-Open</c>.</summary>
    [Parameter] public EventCallback<bool> OpenChanged { get; set; }
    /// <summary>Gets or sets <c>start</c> or <c>end</c> attachment.</summary>
    [Parameter] public string Position { get; set; } = "end";
    /// <summary>Gets or sets the standard size.</summary>
    [Parameter] public HiSize Size { get; set; } = HiSize.Medium;
    /// <summary>Receives visible-state changes and remains compatible with legacy bindings.</summary>
    [Parameter] public EventCallback<bool> Changed { get; set; }
    /// <summary>Gets or sets drawer content.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Validates already-parsed drawer parameters.</summary>
    protected override void OnParametersSet()
    {
        // Position goes straight into a CSS class, so only these two exact values are accepted.
        // "Start" or "left" throws while parameters are set.
        if (Position is not ("start" or "end")) throw new ArgumentException("Position must be start or end.");
    }

    private async Task SetOpenAsync(bool value)
    {
        // Both callbacks receive every change, OpenChanged first. Either may be unset, in which
        // case InvokeAsync does nothing.
        await OpenChanged.InvokeAsync(value);
        await Changed.InvokeAsync(value);
    }

    /// <summary>Builds the drawer.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiDialog>(0);
        __builder.AddComponentParameter(1, "Id", Id);
        // For example, Position "start" with HiSize.Medium gives "hi-drawer hi-drawer-start
        // hi-drawer-medium " followed by Class.
        __builder.AddComponentParameter(2, "Class", $"hi-drawer hi-drawer-{Position} hi-drawer-{Size.ToString().ToLowerInvariant()} {Class}");
        // A fresh request carrying only Title is built on each render. No Completed or Execute is
        // passed, so state returns only through OpenChanged.
        __builder.AddComponentParameter(3, "Request", new DialogRequest { Title = Title });
        __builder.AddComponentParameter(4, "Open", Open);
        __builder.AddComponentParameter(5, "OpenChanged", EventCallback.Factory.Create<bool>(this, SetOpenAsync));
        __builder.AddComponentParameter(6, "Localization", Localization);
        __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 => {
__builder2.AddContent(8, ChildContent);
}));
        __builder.CloseComponent();
    }
}
