/*
 * Checks the notification bell and panel: listed items, unread count, and the Read callback. The
 * bell starts closed and lists items only after its button is clicked, while the panel lists them
 * at once. Both raise Read with the item id into one shared list.
 */
namespace LanbeZa.UI.Blazor.Tests;

public class NotificationTests : BunitContext
{
    [Fact]
    public void NotificationsShowUnreadAndRaiseRead()
    {
        NotificationItem[] items = [new() { Id = "n1", Title = "Backup done", IsRead = true }, new() { Id = "n2", Title = "Disk full", Severity = HiSeverity.Warning }];
        var read = new List<string>();
        var bell = Render<HiNotificationBell>(p => p.Add(x => x.Items, items).Add(x => x.UnreadCount, 1).Add(x => x.Read, id => read.Add(id)));
        Assert.Equal("Notifications (1)", bell.Find("button").TextContent);
        // A closed bell renders no items.
        Assert.Empty(bell.FindAll("li"));
        bell.Find("button").Click();
        Assert.Equal("true", bell.Find("button").GetAttribute("aria-expanded"));
        Assert.Equal(2, bell.FindAll("li").Count);
        // Only the unread n2 has a mark-read button; the read n1 has none.
        bell.FindAll("li")[1].QuerySelector("button")!.Click();
        Assert.Null(bell.FindAll("li")[0].QuerySelector("button"));

        var panel = Render<HiNotificationPanel>(p => p.Add(x => x.Items, items).Add(x => x.UnreadCount, 1).Add(x => x.Read, id => read.Add(id)));
        Assert.Equal(["Backup done", "Disk full"], panel.FindAll("article h3").Select(e => e.TextContent));
        Assert.Equal([CoreText.Read, CoreText.Unread], panel.FindAll("article .hi-badge").Select(e => e.TextContent));
        Assert.Single(panel.FindAll("article button"));
        panel.Find("article button").Click();
        // n2 appears twice, once from the bell and once from the panel.
        Assert.Equal(["n2", "n2"], read);
        // A panel with no items shows the CoreText.NoData text.
        Assert.Contains(CoreText.NoData, Render<HiNotificationPanel>().Markup);
    }
}
