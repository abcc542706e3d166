using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Abstracts;
/// <summary>The toasts shown and waiting; Changed may be raised on any thread.</summary>
public interface IHiToastService
{
    event Action Changed;
    IReadOnlyList<ToastMessage> Visible { get; }
    int OverflowCount { get; }
    /// <summary>Shows a toast; a repeat of a shown or waiting Id raises its OccurrenceCount.</summary>
    void Show(ToastMessage toast);
    void Dismiss(string id);
    void Pause(string id, bool paused);
    /// <summary>Ages the visible toasts that are not paused and expires those past their lifetime.</summary>
    void Advance(TimeSpan elapsed);
}
