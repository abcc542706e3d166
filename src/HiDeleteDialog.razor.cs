/*
 * Exposes the same parameters as HiDialog and builds a copy of Request whose severity is forced to
 * Error. When the request has no actions, it supplies Cancel and Delete actions.
 */
using Microsoft.AspNetCore.Components;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>Prevents delete tasks from inheriting neutral confirmation styling.</summary>
public partial class HiDeleteDialog : HiComponentBase
{
    [Parameter]
    public DialogRequest Request { get; set; } = new() { Title = "Dialog" };

    [Parameter]
    public bool Open { get; set; }

    [Parameter]
    public EventCallback<bool> OpenChanged { get; set; }

    [Parameter]
    public EventCallback<DialogResult> Completed { get; set; }

    [Parameter]
    public Func<HiDialogAction, CancellationToken, Task<bool>>? Execute { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// The with copy leaves Request unchanged; any severity the caller set is replaced, while
    /// caller actions are kept when at least one exists.
    /// </summary>
    private DialogRequest Effective =>
        Request with
        {
            Severity = Core.Enums.HiSeverity.Error,
            Actions = Request.Actions.Count > 0
                ? Request.Actions
                : new[]
                {
                    new HiDialogAction
                    {
                        // Labels are looked up through Text with the keys Cancel and Delete; the
                        // delete action is marked Destructive.
                        Id = "cancel",
                        Label = Text("Cancel"),
                        Kind = Core.Enums.HiDialogActionKind.Cancel
                    },
                    new HiDialogAction
                    {
                        Id = "confirm",
                        Label = Text("Delete"),
                        Kind = Core.Enums.HiDialogActionKind.Destructive
                    }
                }
        };
}
