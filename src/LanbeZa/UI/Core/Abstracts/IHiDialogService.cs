using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Abstracts;
/// <summary>A queue of dialog requests whose head is shown; Changed may be raised on any thread.</summary>
public interface IHiDialogService
{
    DialogRequest? Current { get; }
    event Action Changed;
    /// <summary>Queues a request; the task ends with the result that completes it.</summary>
    Task<DialogResult> ShowAsync(DialogRequest request);
    void Complete(DialogResult result);
    /// <summary>Drops every request; their tasks end as cancelled.</summary>
    void Clear();
}
