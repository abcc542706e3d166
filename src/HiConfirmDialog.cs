/*
 * Confirmation dialog that forwards everything to HiDialog. Along the way it forces the request's
 * severity to none and supplies default Cancel and Confirm actions when the request has none.
 */
using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

public class HiConfirmDialog : HiComponentBase
{
    [Parameter] public DialogRequest Request { get; set; } = new() { Title = "Dialog" };
    [Parameter] public bool Open { get; set; }
    [Parameter] public EventCallback<bool> OpenChanged { get; set; }
    [Parameter] public EventCallback<DialogResult?> Completed { get; set; }
    [Parameter] public Func<HiDialogAction, CancellationToken, Task<bool>>? Execute { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    /// <summary>
    /// Builds a fresh copy of Request on each read. Severity is always overwritten with None. Any
    /// actions the caller supplies are kept as given; with zero actions, a cancel action and a
    /// primary confirm action with localized labels are used.
    /// </summary>
    private DialogRequest Effective => Request with
    {
        Severity = HiSeverity.None,
        Actions = Request.Actions.Count > 0 ? Request.Actions : new HiDialogAction[]
        {
            new() { Id = "cancel", Label = Text("Cancel"), Kind = HiDialogActionKind.Cancel },
            new() { Id = "confirm", Label = Text("Confirm"), Kind = HiDialogActionKind.Primary }
        }
    };
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The same Localization service is forwarded so the inner dialog uses the same texts.
        // ChildContent is wrapped in a new fragment, which renders nothing when it is null.
        __builder.OpenComponent<HiDialog>(0);__builder.AddComponentParameter(10,"Localization",Localization);__builder.AddComponentParameter(1,"Id",Id);__builder.AddComponentParameter(2,"Class",Class);__builder.AddComponentParameter(3,"Request",Effective);__builder.AddComponentParameter(4,"Open",Open);__builder.AddComponentParameter(5,"OpenChanged",OpenChanged);__builder.AddComponentParameter(6,"Completed",Completed);__builder.AddComponentParameter(7,"Execute",Execute);__builder.AddAttribute(8,"ChildContent",(RenderFragment)(__builder2=>{__builder2.AddContent(9,ChildContent);}));__builder.CloseComponent();
    }
}
