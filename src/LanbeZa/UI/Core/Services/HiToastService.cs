using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Services;
/// <summary>
/// The default toast state: at most MaxVisible toasts show and the rest wait in order. A visible
/// toast that is not paused expires after Lifetime, and the next waiting one moves up.
/// </summary>
public sealed class HiToastService : IHiToastService
{
    public const int MaxVisible = 3;
    public static readonly TimeSpan Lifetime = TimeSpan.FromSeconds(6);
    private sealed class Entry(ToastMessage toast)
    {
        public ToastMessage Toast = toast;
        public TimeSpan Age;
        public bool Paused;
    }
    private readonly object _gate = new();
    private readonly List<Entry> _entries = [];
    public event Action? Changed;
    public IReadOnlyList<ToastMessage> Visible { get { lock (_gate) return _entries.Take(MaxVisible).Select(entry => entry.Toast).ToArray(); } }
    public int OverflowCount { get { lock (_gate) return Math.Max(0, _entries.Count - MaxVisible); } }
    /// <summary>A repeat keeps the toast's place, takes the new content and starts its lifetime again.</summary>
    public void Show(ToastMessage toast)
    {
        ArgumentNullException.ThrowIfNull(toast);
        lock (_gate)
        {
            var shown = _entries.Find(entry => entry.Toast.Id == toast.Id);
            if (shown is null) _entries.Add(new Entry(toast));
            else
            {
                shown.Toast = toast with { OccurrenceCount = shown.Toast.OccurrenceCount + 1 };
                shown.Age = TimeSpan.Zero;
            }
        }
        Changed?.Invoke();
    }
    public void Dismiss(string id)
    {
        int removed;
        lock (_gate) removed = _entries.RemoveAll(entry => entry.Toast.Id == id);
        if (removed > 0) Changed?.Invoke();
    }
    public void Pause(string id, bool paused)
    {
        lock (_gate)
            foreach (var entry in _entries.Where(entry => entry.Toast.Id == id)) entry.Paused = paused;
    }
    public void Advance(TimeSpan elapsed)
    {
        int removed;
        lock (_gate)
        {
            var expired = _entries.Take(MaxVisible).Where(entry => !entry.Paused && (entry.Age += elapsed) >= Lifetime).ToArray();
            removed = _entries.RemoveAll(expired.Contains);
        }
        if (removed > 0) Changed?.Invoke();
    }
}
