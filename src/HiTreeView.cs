/*
 * Renders a nested list of key/value items as an accessible tree with a roving tabindex and
 * arrow-key navigation. OnParametersSet trims the items through HiPresentationTree.Limit, gives
 * every key a numeric index for element ids, and copies the expanded set only when a new set
 * instance arrives. Clicks and keys change the local expansion and the active key and raise
 * ExpandedIdsChanged or Changed. The key to focus is held in _focus until the next render, when
 * OnAfterRenderAsync moves browser focus through the JS module.
 */
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace LanbeZa.UI.Blazor.Components;

public class HiTreeView : HiComponentBase
{
    /// <summary>
    /// Every key in the whole tree must be unique and not blank, or OnParametersSet throws.
    /// </summary>
    [Parameter] public IReadOnlyList<HiKeyValueItem> Items { get; set; } = [];
    [Parameter] public IReadOnlySet<string> ExpandedIds { get; set; } = new HashSet<string>();
    [Parameter] public EventCallback<IReadOnlySet<string>> ExpandedIdsChanged { get; set; }
    [Parameter] public string? SelectedId { get; set; }
    [Parameter] public EventCallback<string> Changed { get; set; }
    [Parameter] public string Label { get; set; } = "Tree";
    IReadOnlyList<HiKeyValueItem> _items = [];
    /// <summary>
    /// Local working copy of the expansion, changed at once by toggles so the tree redraws without
    /// waiting for the parent to bind the new set back.
    /// </summary>
    HashSet<string> _expanded = [];
    IReadOnlySet<string>? _previousExpanded;
    /// <summary>
    /// _active is the single item given tabindex 0; _focus is a key waiting to receive browser
    /// focus after the next render.
    /// </summary>
    string? _active, _focus;
    readonly Dictionary<string, int> _indexes = [];
    IJSObjectReference? _controller;
    protected override void OnParametersSet()
    {
        _items = HiPresentationTree.Limit(Items);
        _indexes.Clear();
        Index(_items);
        // Reference comparison: passing the same set instance again keeps local toggles, while
        // each set sent out by ToggleAsync is a new instance and replaces the local copy when
        // bound back.
        if (!ReferenceEquals(_previousExpanded, ExpandedIds))
        {
            _previousExpanded = ExpandedIds;
            _expanded = ExpandedIds.ToHashSet();
        }
        // If the active item was removed or hidden under a collapsed parent, the first visible
        // item takes over, and an empty tree leaves it null.
        if (_active is null || !Visible().Any(x => x.Key == _active)) _active = Visible().FirstOrDefault()?.Key;
    }
    void Index(IReadOnlyList<HiKeyValueItem> items)
    {
        foreach (var item in items)
        {
            // Indexes are handed out in depth-first pre-order, e.g. root A with children B and C,
            // then root D gives A=0, B=1, C=2, D=3.
            if (string.IsNullOrWhiteSpace(item.Key) || !_indexes.TryAdd(item.Key, _indexes.Count)) throw new ArgumentException("Tree keys must be unique and nonempty.");
            Index(item.Children);
        }
    }
    /// <summary>
    /// Ids use the index, not the key text, e.g. Id "t" and index 2 give "t-node-2".
    /// </summary>
    string NodeId(string key) => Id + "-node-" + _indexes[key];
    IEnumerable<HiKeyValueItem> Visible() { return Walk(_items); }
    /// <summary>
    /// Lazy pre-order walk that descends only into expanded items, so a descendant listed in
    /// _expanded stays hidden while any ancestor is collapsed.
    /// </summary>
    IEnumerable<HiKeyValueItem> Walk(IReadOnlyList<HiKeyValueItem> items)
    {
        foreach (var item in items)
        {
            yield return item;
            if (_expanded.Contains(item.Key)) foreach (var child in Walk(item.Children)) yield return child;
        }
    }
    /// <summary>
    /// Only the active key moves here; aria-selected follows SelectedId and changes only when the
    /// parent passes a new value back after Changed.
    /// </summary>
    async Task ActivateAsync(HiKeyValueItem item)
    {
        _active = item.Key;
        if (item.Children.Count > 0) await ToggleAsync(item.Key);
        await Changed.InvokeAsync(item.Key);
    }
    async Task ToggleAsync(string key)
    {
        // Add fails when the key is already present, so the same call both expands and collapses.
        if (!_expanded.Add(key)) _expanded.Remove(key);
        // A separate copy is sent out.
        await ExpandedIdsChanged.InvokeAsync(_expanded.ToHashSet());
    }
    async Task KeyAsync(KeyboardEventArgs e, HiKeyValueItem item)
    {
        // The handler sits on a rendered item and only visible items are rendered, so index is
        // found and the array is never empty.
        var visible = Visible().ToArray();
        var index = Array.FindIndex(visible, x => x.Key == item.Key);
        switch (e.Key)
        {
            // Clamped at the ends, e.g. with 3 visible items and index 2, Min(2, 3) keeps the last
            // item active.
            case "ArrowDown": _active = visible[Math.Min(visible.Length - 1, index + 1)].Key; _focus = _active; return;
            case "ArrowUp": _active = visible[Math.Max(0, index - 1)].Key; _focus = _active; return;
            case "Home": _active = visible[0].Key; _focus = _active; return;
            case "End": _active = visible[^1].Key; _focus = _active; return;
            // A collapsed parent expands first; a second press moves to its first child; a leaf
            // ignores the key.
            case "ArrowRight":
                if (item.Children.Count > 0)
                {
                    if (!_expanded.Contains(item.Key)) await ToggleAsync(item.Key);
                    else { _active = item.Children[0].Key; _focus = _active; }
                }
                return;
            // An expanded item collapses; otherwise focus moves to the parent, and top-level items
            // do nothing because Parent returns null.
            case "ArrowLeft":
                if (_expanded.Contains(item.Key)) await ToggleAsync(item.Key);
                else { var parent = Parent(_items, item.Key); if (parent is not null) { _active = parent.Key; _focus = _active; } }
                return;
            // Any other key is ignored.
            case "Enter" or " ": await ActivateAsync(item); return;
        }
    }
    /// <summary>
    /// Depth-first search over the full tree, not just visible items, returning the direct parent
    /// of key.
    /// </summary>
    static HiKeyValueItem? Parent(IReadOnlyList<HiKeyValueItem> items, string key)
    {
        foreach (var item in items)
        {
            if (item.Children.Any(x => x.Key == key)) return item;
            var found = Parent(item.Children, key);
            if (found is not null) return found;
        }
        return null;
    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender) _controller = await (await ModuleAsync()).InvokeAsync<IJSObjectReference>("createTreeView", Id);
        // _focus is cleared before the await so a later render does not focus again; running after
        // render means the target element and its tabindex are already in the DOM.
        if (_focus is not null) { var key = _focus; _focus = null; await (await ModuleAsync()).InvokeVoidAsync("focusElement", NodeId(key)); }
    }
    public override async ValueTask DisposeAsync()
    {
        if (_controller is not null)
        {
            // A JSDisconnectedException means the browser side is gone, so it is ignored and base
            // disposal still runs.
            try { await _controller.InvokeVoidAsync("destroy"); await _controller.DisposeAsync(); } catch (JSDisconnectedException) { }
        }
        await base.DisposeAsync();
    }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", Id);
        __builder.AddAttribute(2, "class", Css("hi-tree-view"));
        __builder.AddContent(3, Nodes(_items, 1));
        __builder.CloseElement();
    }
    /// <summary>
    /// Recursive; each level is added as its own fragment region, so the same sequence numbers are
    /// reused at every depth.
    /// </summary>
    RenderFragment Nodes(IReadOnlyList<HiKeyValueItem> items, int level) => __builder =>
    {
        __builder.OpenElement(4, "ul");
        // Only the outer list is the tree and carries Label; a null aria-label is omitted on
        // nested groups.
        __builder.AddAttribute(5, "role", level == 1 ? "tree" : "group");
        __builder.AddAttribute(6, "aria-label", level == 1 ? Label : null);
        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];
            var hasChildren = item.Children.Count > 0;
            var expanded = _expanded.Contains(item.Key);
            __builder.OpenElement(7, "li");
            __builder.AddAttribute(8, "id", NodeId(item.Key));
            __builder.AddAttribute(9, "data-hi-key", item.Key);
            __builder.AddAttribute(10, "role", "treeitem");
            __builder.AddAttribute(11, "tabindex", item.Key == _active ? 0 : -1);
            __builder.AddAttribute(12, "aria-labelledby", NodeId(item.Key) + "-label");
            __builder.AddAttribute(13, "aria-level", level);
            // Position is 1-based among siblings, e.g. the second of three children gets posinset
            // 2 and setsize 3.
            __builder.AddAttribute(14, "aria-posinset", i + 1);
            __builder.AddAttribute(15, "aria-setsize", items.Count);
            __builder.AddAttribute(16, "aria-selected", (SelectedId == item.Key).ToString().ToLowerInvariant());
            // Leaves get null, which drops aria-expanded entirely.
            __builder.AddAttribute(17, "aria-expanded", hasChildren ? expanded.ToString().ToLowerInvariant() : null);
            __builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActivateAsync(item)));
            // Nested items sit inside their parent's li, so stopping propagation keeps a click or
            // key press from also firing on every ancestor.
            __builder.AddEventStopPropagationAttribute(19, "onclick", true);
            __builder.AddAttribute(20, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => KeyAsync(e, item)));
            __builder.AddEventStopPropagationAttribute(21, "onkeydown", true);
            __builder.OpenElement(22, "div");
            __builder.AddAttribute(23, "id", NodeId(item.Key) + "-label");
            __builder.AddAttribute(24, "class", "hi-tree-row");
            __builder.OpenElement(25, "span");
            __builder.AddAttribute(26, "aria-hidden", "true");
            __builder.AddAttribute(27, "data-hi-tree-marker");
            __builder.AddContent(28, hasChildren ? (expanded ? "▾" : "▸") : "·");
            __builder.CloseElement();
            __builder.OpenElement(29, "strong");
            __builder.AddContent(30, item.Label);
            __builder.CloseElement();
            __builder.OpenElement(31, "span");
            __builder.AddContent(32, item.Value);
            __builder.CloseElement();
            // Only items with a timestamp get a time element: round-trip "O" format for the
            // attribute, culture "g" format for display.
            if (item.Timestamp is { } timestamp)
            {
                __builder.OpenElement(33, "time");
                __builder.AddAttribute(34, "datetime", timestamp.ToString("O"));
                __builder.AddContent(35, timestamp.ToString("g"));
                __builder.CloseElement();
            }
            __builder.CloseElement();
            // Collapsed subtrees are not rendered at all, which is why Walk and the keyboard logic
            // skip them.
            if (hasChildren && expanded) __builder.AddContent(36, Nodes(item.Children, level + 1));
            __builder.CloseElement();
        }
        __builder.CloseElement();
    };
}
