namespace LanbeZa.UI.Core.Models;
/// <summary>Bounds the key/value trees that the views render.</summary>
public static class HiPresentationTree
{
    public const int MaxItems = 100;
    public const int MaxDepth = 5;
    /// <summary>At most MaxItems items a level and MaxDepth levels.</summary>
    public static IReadOnlyList<HiKeyValueItem> Limit(IReadOnlyList<HiKeyValueItem> items) => Limit(items, 1);
    private static IReadOnlyList<HiKeyValueItem> Limit(IReadOnlyList<HiKeyValueItem> items, int depth) =>
        items.Take(MaxItems)
            .Select(item => item with { Children = depth < MaxDepth ? Limit(item.Children, depth + 1) : [] })
            .ToArray();
}
