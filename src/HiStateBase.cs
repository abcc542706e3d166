/*
 * Supplies the shared parameters and retry handling for state components. Each derived class
 * provides TitleKey and may override IsLoading and Role. RetryAsync drives the Retrying flag and
 * the RetryError message, which derived renderers can show.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Models;

/// <summary>Base component for visual states with a retry action.</summary>
public abstract class HiStateBase : HiComponentBase
{
    /// <summary>Resource key for the default title.</summary>
    protected abstract string TitleKey { get; }

    /// <summary>Title.</summary>
    [Parameter] public string? Title { get; set; }
    /// <summary>Description.</summary>
    [Parameter] public string? Description { get; set; }
    /// <summary>Icon.</summary>
    [Parameter] public string? Icon { get; set; }
    /// <summary>Action.</summary>
    [Parameter] public HiActionItem? RetryAction { get; set; }
    /// <summary>Busy.</summary>
    [Parameter] public bool Busy { get; set; }
    /// <summary>Reference id.</summary>
    [Parameter] public string? CorrelationId { get; set; }
    /// <summary>Retry.</summary>
    [Parameter] public EventCallback Retry { get; set; }
    /// <summary>Content.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Whether the state is loading.</summary>
    protected virtual bool IsLoading => false;
    /// <summary>ARIA role.</summary>
    protected virtual string Role => "status";

    protected bool Retrying { get; private set; }
    protected string? RetryError { get; private set; }

    protected async Task RetryAsync()
    {
        // The call is ignored while a retry is running, while Busy is set, or when RetryAction is
        // disabled; a null RetryAction does not block it.
        if (this.Retrying || this.Busy || this.RetryAction?.Disabled == true)
        {
            return;
        }
        this.Retrying = true;
        this.RetryError = null;
        try
        {
            await this.Retry.InvokeAsync();
        }
        catch (Exception)
        {
            // Any exception from Retry is replaced by the localized ActionFailed text instead of
            // being rethrown. Retrying is cleared in finally, so a failed retry can be tried
            // again.
            this.RetryError = this.Text("ActionFailed");
        }
        finally
        {
            this.Retrying = false;
        }
    }
}
