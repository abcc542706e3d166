using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace LanbeZa.UI.Blazor.Components;
/// <summary>Renders an error-focused dialog with a guaranteed accessible close action.</summary>
/// <example>
/// <code language="cshtml">
///&lt;HiErrorDialog Request="@(new DialogRequest { Title = Text("Error"), Message = Message })" /&gt;
/// </code>
/// </example>
public class HiErrorDialog : HiComponentBase
{
    /// <summary>Gets or sets the error request.</summary>
    [Parameter] public DialogRequest Request { get; set; } = new DialogRequest { Title = "Dialog" };
    /// <summary>Gets or sets the visible state.</summary>
    [Parameter] public bool Open { get; set; }
    /// <summary>Receives visible-state changes for <c>@bind-Open</c>.</summary>
    [Parameter] public EventCallback<bool> OpenChanged { get; set; }
    /// <summary>Receives panel actions.</summary>
    [Parameter] public EventCallback<DialogResult> Completed { get; set; }
    /// <summary>Gets or sets the framework action dispatcher.</summary>
    [Parameter] public Func<HiDialogAction, CancellationToken, Task<bool>>? Execute { get; set; }
    /// <summary>Gets or sets content rendered below the error message.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// The with expression copies the request, so the caller's instance is left unchanged. Severity
    /// is always forced to Error, whatever the request says.
    /// </summary>
    private DialogRequest Effective => Request with
    {
        Severity = HiSeverity.Error,
        Actions = Request.Actions.Count > 0
            ? Request.Actions
            : [new HiDialogAction { Id = "close", Label = Text("Close"), Kind = HiDialogActionKind.Cancel }]
    };

    /// <summary>Builds the error dialog.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HiDialog>(0);
        __builder.AddComponentParameter(10, "Localization", Localization);
        __builder.AddComponentParameter(1, "Id", Id);
        __builder.AddComponentParameter(2, "Class", Class);
        // Effective is recomputed on every render, so HiDialog receives a new request instance
        // each time.
        __builder.AddComponentParameter(3, "Request", Effective);
        __builder.AddComponentParameter(4, "Open", Open);
        // Callbacks pass through unchanged, so the caller's OpenChanged and Completed handle all
        // state changes.
        __builder.AddComponentParameter(5, "OpenChanged", OpenChanged);
        __builder.AddComponentParameter(6, "Completed", Completed);
        __builder.AddComponentParameter(7, "Execute", Execute);
        __builder.AddAttribute(8, "ChildContent", (RenderFragment)(__builder2 => {
__builder2.AddContent(9, ChildContent);
}));
        __builder.CloseComponent();
    }
}
