/*
 * Renders a notification button showing the unread count, which opens and closes an inline inbox
 * of up to 50 items. The open state lives only in the private _open field, so each click flips it
 * and re-renders, and parameter updates from the parent leave it alone. Each unread item gets a
 * mark-read button that passes the item's Id to Read. The bell never changes IsRead or UnreadCount
 * itself, so the parent must update Items and UnreadCount for the change to show.
 */
namespace LanbeZa.UI.Blazor.Components;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

/// <summary>Counter and keyboard-first notification inbox trigger.</summary>
public class HiNotificationBell : HiComponentBase
{
    [Parameter] public int UnreadCount { get; set; }
    [Parameter] public IReadOnlyList<NotificationItem> Items { get; set; } = Array.Empty<NotificationItem>();
    [Parameter] public EventCallback<string> Read { get; set; }

    /// <summary>
    /// Starts closed. Only the button's click handler changes it, so the inbox stays open or closed
    /// across parent re-renders.
    /// </summary>
    private bool _open;
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hi-notification-bell");

        __builder.OpenElement(2, "button");
        __builder.AddAttribute(3, "class", "hi-button hi-button-secondary");
        __builder.AddAttribute(4, "type", "button");
        // bool.ToString gives "True" or "False", so it is lowercased to the "true" or "false" that
        // ARIA expects.
        __builder.AddAttribute(5, "aria-expanded", _open.ToString().ToLowerInvariant());
        // Must match the section id built below. The referenced element exists only while the
        // inbox is open.
        __builder.AddAttribute(6, "aria-controls", Id + "-inbox");
        __builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _open = !_open));
        __builder.AddContent(8, Text("Notifications"));
        __builder.AddContent(9, " (");
        // A negative count is shown as zero, so -3 renders "(0)". The count is displayed as given
        // and is not derived from Items.
        __builder.AddContent(10, Math.Max(0, UnreadCount));
        __builder.AddContent(11, ")");
        __builder.CloseElement();

        if (_open)
        {
            __builder.OpenElement(12, "section");
            __builder.AddAttribute(13, "id", Id + "-inbox");
            __builder.AddAttribute(14, "class", "hi-notification-inbox");
            __builder.AddAttribute(15, "aria-label", Text("Notifications"));
            __builder.OpenElement(16, "ul");
            // At most the first 50 items are rendered. UnreadCount can still report unread items
            // beyond that cut.
            foreach (var item in Items.Take(50))
            {
                __builder.OpenElement(17, "li");
                // Keying by Id lets the diff keep each li with its item when the list reorders.
                // Blazor rejects duplicate sibling keys, so Ids must be unique among the rendered
                // items.
                __builder.SetKey(item.Id);

                __builder.OpenElement(18, "strong");
                __builder.AddContent(19, item.Title);
                __builder.CloseElement();

                __builder.OpenElement(20, "p");
                __builder.AddContent(21, item.Body);
                __builder.CloseElement();

                __builder.OpenComponent<HiStatusBadge>(22);
                __builder.AddComponentParameter(28, "Localization", Localization);
                __builder.AddComponentParameter(23, "Text", item.IsRead ? Text("Read") : Text("Unread"));
                __builder.AddComponentParameter(24, "Severity", item.Severity);
                __builder.CloseComponent();

                if (!item.IsRead)
                {
                    __builder.OpenComponent<HiButton>(25);
                    __builder.AddComponentParameter(29, "Localization", Localization);
                    __builder.AddComponentParameter(26, "Text", Text("MarkRead"));
                    // The foreach variable is fresh on each iteration, so each button's lambda
                    // sends its own item's Id.
                    __builder.AddComponentParameter(27, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => Read.InvokeAsync(item.Id)));
                    __builder.CloseComponent();
                }

                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
