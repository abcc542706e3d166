/*
 * Uses shared data of a parent p with child c and a leaf q. The read-only key-value views are
 * checked first, then the tree view by key and click, with createTreeView and focusElement mocked.
 * The second test expects repeated keys to throw.
 */
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Tests;

public class TreeTests : BunitContext
{
    /// <summary>
    /// Static and shared by both tests; the second test repeats q to break key uniqueness.
    /// </summary>
    static readonly HiKeyValueItem[] Items =
    [
        new() { Key = "p", Label = "Parent", Value = "Summary", Children = [new() { Key = "c", Label = "Child", Value = "1" }] },
        new() { Key = "q", Label = "Leaf", Value = "2" },
    ];

    [Fact]
    public void KeyValueViewsAndTreeShowItemsExpandAndActivate()
    {
        // ExpandedIds holding p opens its details, and the dt elements come in document order,
        // child included.
        var list = Render<HiKeyValueList>(p => p.Add(x => x.Items, Items).Add(x => x.ExpandedIds, new HashSet<string> { "p" }));
        Assert.True(list.Find("details").HasAttribute("open"));
        Assert.Equal(["Parent", "Child", "Leaf"], list.FindAll("dt").Select(e => e.TextContent));
        var json = Render<HiJsonViewer>(p => p.Add(x => x.Items, Items).Add(x => x.Label, "Config"));
        Assert.Equal("Config", json.Find("[role=region]").GetAttribute("aria-label"));
        // The timeline counts only the two top-level items.
        Assert.Equal(2, Render<HiTimeline>(p => p.Add(x => x.Items, Items)).FindAll("ol > li").Count);

        var module = JSInterop.SetupModule(Module.Url);
        // createTreeView is matched by identifier and mocked as a module.
        module.SetupModule(i => i.Identifier == "createTreeView");
        module.SetupVoid("focusElement", _ => true);
        IReadOnlySet<string>? expanded = null;
        string? activated = null;
        var tree = Render<HiTreeView>(p => p.Add(x => x.Items, Items)
            .Add(x => x.ExpandedIdsChanged, s => expanded = s).Add(x => x.Changed, k => activated = k));
        // p starts collapsed, so its child is not rendered.
        Assert.Empty(tree.FindAll("[data-hi-key=c]"));
        // ArrowRight on the collapsed p expands it and reports {p}.
        tree.Find("[data-hi-key=p]").KeyDown(new KeyboardEventArgs { Key = "ArrowRight" });
        Assert.Equal(["p"], expanded!);
        // A second ArrowRight on the expanded p moves to its first child, which gets tabindex 0
        // and a focusElement call.
        tree.Find("[data-hi-key=p]").KeyDown(new KeyboardEventArgs { Key = "ArrowRight" });
        Assert.Equal("0", tree.Find("[data-hi-key=c]").GetAttribute("tabindex"));
        Assert.Equal(tree.Instance.Id + "-node-1", module.VerifyInvoke("focusElement").Arguments[0]);
        tree.Find("[data-hi-key=q]").KeyDown(new KeyboardEventArgs { Key = "Enter" });
        Assert.Equal("q", activated);
        // Clicking the expanded p collapses it, reports an empty set and activates p.
        tree.Find("[data-hi-key=p]").Click();
        Assert.Empty(expanded!);
        Assert.Equal("p", activated);
        Assert.Empty(tree.FindAll("[data-hi-key=c]"));
    }

    [Fact]
    public void TreeRefusesRepeatedKeys()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The same item twice gives a repeated key, which throws.
        Assert.Throws<ArgumentException>(() => Render<HiTreeView>(p => p.Add(x => x.Items, [Items[1], Items[1]])));
    }
}
