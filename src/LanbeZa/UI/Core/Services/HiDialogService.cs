/*
 * Keeps pending dialog requests in arrival order, each paired with a completion source whose task
 * ShowAsync returns to the caller. Current reads the head under the lock. Complete removes the
 * matching entry and ends its task with the given result, and Clear ends every task with a result
 * marked Cancelled. One gate guards the list, and Changed is raised only after the gate is
 * released.
 */
using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Services;
/// <summary>The default dialog queue: the first request is Current until it is completed.</summary>
public sealed class HiDialogService : IHiDialogService
{
    private readonly object _gate = new();
    private readonly List<(DialogRequest Request, TaskCompletionSource<DialogResult> Completion)> _queue = [];
    public event Action? Changed;
    public DialogRequest? Current { get { lock (_gate) return _queue.Count > 0 ? _queue[0].Request : null; } }
    public Task<DialogResult> ShowAsync(DialogRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        // Awaiters' continuations run asynchronously, so caller code does not run inline inside
        // Complete or Clear before Changed is raised.
        var completion = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        lock (_gate) _queue.Add((request, completion));
        Changed?.Invoke();
        return completion.Task;
    }
    /// <summary>Completes the request named by DialogId; an unknown id is ignored.</summary>
    public void Complete(DialogResult result)
    {
        ArgumentNullException.ThrowIfNull(result);
        TaskCompletionSource<DialogResult> completion;
        lock (_gate)
        {
            // Matches any queued entry, not only the head; if Ids repeat, the first match is
            // completed.
            var index = _queue.FindIndex(entry => entry.Request.Id == result.DialogId);
            if (index < 0) return;
            completion = _queue[index].Completion;
            _queue.RemoveAt(index);
        }
        completion.TrySetResult(result);
        Changed?.Invoke();
    }
    public void Clear()
    {
        List<(DialogRequest Request, TaskCompletionSource<DialogResult> Completion)> dropped;
        lock (_gate)
        {
            // The queue is copied so that the tasks are ended outside the lock.
            dropped = [.. _queue];
            _queue.Clear();
        }
        foreach (var (request, completion) in dropped)
            completion.TrySetResult(new DialogResult { DialogId = request.Id, Cancelled = true });
        // An empty queue raises no Changed.
        if (dropped.Count > 0) Changed?.Invoke();
    }
}
