/*
 * Renders a single notification as an article with its title, body and read-state badge. It also
 * shows an optional timestamp and, for unread items, a mark-read button that passes Item.Id to
 * Read. It only reports the request, so the item stays unread on screen until the parent supplies
 * an updated Item.
 */
namespace LanbeZa.UI.Blazor.Components;

using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

/// <summary>Renders one notification item.</summary>
public class HiNotificationItem : HiComponentBase
{
    /// <summary>
    /// Defaults to an empty item, so rendering before a value is supplied does not fail on null.
    /// </summary>
    [Parameter] public NotificationItem Item { get; set; } = new();
    [Parameter] public EventCallback<string> Read { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "article");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-notification-item"));

        __builder.OpenElement(3, "h3");
        __builder.AddContent(4, Item.Title);
        __builder.CloseElement();

        __builder.OpenElement(5, "p");
        __builder.AddContent(6, Item.Body);
        __builder.CloseElement();

        __builder.OpenComponent<HiStatusBadge>(7);
        __builder.AddComponentParameter(16, "Localization", Localization);
        __builder.AddComponentParameter(8, "Text", Item.IsRead ? Text("Read") : Text("Unread"));
        __builder.AddComponentParameter(9, "Severity", Item.Severity);
        __builder.CloseComponent();

        // The timestamp block is omitted entirely when Timestamp is null.
        if (Item.Timestamp is DateTimeOffset timestamp)
        {
            __builder.OpenElement(10, "time");
            // "O" gives the ISO 8601 round-trip form that the datetime attribute needs. The
            // visible text uses "g", the short date and time of the current culture.
            __builder.AddAttribute(11, "datetime", timestamp.ToString("O"));
            __builder.AddContent(12, timestamp.ToString("g"));
            __builder.CloseElement();
        }

        if (!Item.IsRead)
        {
            __builder.OpenComponent<HiButton>(13);
            __builder.AddComponentParameter(17, "Localization", Localization);
            __builder.AddComponentParameter(14, "Text", Text("MarkRead"));
            __builder.AddComponentParameter(15, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => Read.InvokeAsync(Item.Id)));
            __builder.CloseComponent();
        }

        __builder.CloseElement();
    }
}
