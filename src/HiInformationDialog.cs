using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Renders a standard informational dialog.</summary>
public class HiInformationDialog : HiComponentBase
{
    /// <summary>Gets or sets the design-time dialog request.</summary>
    [Parameter] public DialogRequest Request { get; set; } = new() { Title = "Dialog" };
    /// <summary>Gets or sets whether the dialog is open.</summary>
    [Parameter] public bool Open { get; set; }
    /// <summary>Gets or sets the open-state event.</summary>
    [Parameter] public EventCallback<bool> OpenChanged { get; set; }
    /// <summary>Gets or sets a localized close completion event.</summary>
    [Parameter] public EventCallback<DialogResult> Completed { get; set; }
    /// <summary>Gets or sets an authorized typed-result delegate.</summary>
    [Parameter] public Func<HiDialogAction, CancellationToken, Task<bool>>? Execute { get; set; }
    /// <summary>Gets or sets definition content.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Severity is always forced to Info, whatever the request says. When Request has no actions, a
    /// single "close" action of kind Cancel is supplied. A new record and array are built on each
    /// access, so this runs on every render.
    /// </summary>
    private DialogRequest Effective => Request with { Severity = HiSeverity.Info,
        Actions = Request.Actions.Count > 0 ? Request.Actions : new[] { new HiDialogAction { Id = "close", Label = Text("Close"), Kind = HiDialogActionKind.Cancel } } };

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // All other parameters pass through to HiDialog unchanged, under string names that must
        // match HiDialog's properties.
        builder.OpenComponent<HiDialog>(0);
        builder.AddComponentParameter(10, "Localization", Localization);
        builder.AddComponentParameter(1, "Id", Id);
        builder.AddComponentParameter(2, "Class", Class);
        builder.AddComponentParameter(3, "Request", Effective);
        builder.AddComponentParameter(4, "Open", Open);
        builder.AddComponentParameter(5, "OpenChanged", OpenChanged);
        builder.AddComponentParameter(6, "Completed", Completed);
        builder.AddComponentParameter(7, "Execute", Execute);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, ChildContent)));
        builder.CloseComponent();
    }
}
