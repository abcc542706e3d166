/*
 * Renders a titled inbox section with the unread count and one HiNotificationItem for each of the
 * first 50 items. Each child gets the panel's Read callback, so the parent receives mark-read
 * requests directly. When Items is empty, a no-data message replaces the list.
 */
namespace LanbeZa.UI.Blazor.Components;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;

/// <summary>Renders a bounded notification inbox.</summary>
public class HiNotificationPanel : HiComponentBase
{
    [Parameter] public IReadOnlyList<NotificationItem> Items { get; set; } = Array.Empty<NotificationItem>();
    [Parameter] public int UnreadCount { get; set; }
    [Parameter] public EventCallback<string> Read { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-notification-panel"));
        __builder.AddAttribute(3, "aria-label", Text("Notifications"));

        __builder.OpenElement(4, "h2");
        __builder.AddContent(5, Text("Notifications"));
        __builder.AddContent(6, " (");
        // Negative counts display as zero, the same as in the bell.
        __builder.AddContent(7, Math.Max(0, UnreadCount));
        __builder.AddContent(8, ")");
        __builder.CloseElement();

        foreach (var item in Items.Take(50))
        {
            __builder.OpenComponent<HiNotificationItem>(9);
            __builder.AddComponentParameter(14, "Localization", Localization);
            __builder.AddComponentParameter(10, "Item", item);
            __builder.AddComponentParameter(11, "Read", EventCallback.Factory.Create<string>(this, Read));
            // Keying each child component by item Id keeps component instances matched to their
            // items when the list changes order.
            __builder.SetKey(item.Id);
            __builder.CloseComponent();
        }

        // This checks the full list rather than the 50 rendered items, which gives the same result
        // since both are empty together.
        if (Items.Count == 0)
        {
            __builder.OpenElement(12, "p");
            __builder.AddContent(13, Text("NoData"));
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
}
