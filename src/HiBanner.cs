using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Describes the HiBanner component.
/// </summary>
public class HiBanner : HiComponentBase
{
    /// <summary>
    /// Dismissal applies to one message. A different Message makes the banner visible again.
    /// </summary>
    private bool _dismissed;
    private string? _lastMessage;
    /// <summary>Gets or sets the configured severity communicated by the notification.</summary>
    [Parameter]
    public HiSeverity Severity { get; set; }
    /// <summary>Gets or sets the configured notification title.</summary>
    [Parameter]
    public string? Title { get; set; }
    /// <summary>Gets or sets the configured notification message.</summary>
    [Parameter]
    public string? Message { get; set; }
    /// <summary>Gets or sets the configured notification action link.</summary>
    [Parameter]
    public HiLinkItem? Action { get; set; }
    /// <summary>Gets or sets whether the notification can be dismissed.</summary>
    [Parameter]
    public bool Dismissible { get; set; }
    /// <summary>Gets or sets when the status information was last updated, if known.</summary>
    [Parameter]
    public DateTimeOffset? LastUpdated { get; set; }
    /// <summary>Gets or sets the configured notification dismissed.</summary>
    [Parameter]
    public EventCallback Dismissed { get; set; }
    /// <summary>Gets or sets the configured notification child content.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }
    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        if (_lastMessage != Message)
        {
            _lastMessage = Message;
            _dismissed = false;
        }
    }
    private async Task DismissAsync()
    {
        // Set before notifying the parent so the render after the click hides the banner even if
        // the handler re-renders with the same parameters.
        _dismissed = true;
        await Dismissed.InvokeAsync();
    }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Renders nothing at all while dismissed, including child content and the action link.
        if (_dismissed)
        {
            return;
        }
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", Css("hi-alert hi-severity-" + (Enum.IsDefined(Severity) ? Severity.ToString().ToLowerInvariant() : "neutral")));
        // Warning and Error use role alert so they are announced at once. Other severities use the
        // polite status role.
        builder.AddAttribute(2, "role", Severity is HiSeverity.Warning or HiSeverity.Error ? "alert" : "status");
        builder.OpenElement(3, "div");
        builder.OpenElement(4, "strong");
        builder.AddContent(5, Title);
        builder.CloseElement();
        builder.OpenElement(6, "p");
        builder.AddContent(7, Message);
        builder.CloseElement();
        builder.AddContent(8, ChildContent);
        if (LastUpdated.HasValue)
        {
            builder.OpenElement(9, "time");
            // "O" gives a round-trip ISO 8601 value for machines. "g" shows a short date and time
            // in the current culture.
            builder.AddAttribute(10, "datetime", LastUpdated.Value.ToString("O"));
            builder.AddContent(11, LastUpdated.Value.ToString("g"));
            builder.CloseElement();
        }
        builder.CloseElement();
        if (Action is not null)
        {
            builder.OpenComponent<HiLink>(12);
            builder.AddComponentParameter(18, "Localization", Localization);
            builder.AddComponentParameter(13, "Href", Action.Href);
            builder.AddComponentParameter(14, "Text", Action.Label);
            builder.CloseComponent();
        }
        if (Dismissible)
        {
            builder.OpenComponent<HiButton>(15);
            builder.AddComponentParameter(19, "Localization", Localization);
            builder.AddComponentParameter(16, "Text", Text("Dismiss"));
            builder.AddComponentParameter(17, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, DismissAsync));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
