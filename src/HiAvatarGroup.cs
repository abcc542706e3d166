using LanbeZa.UI.Core.Enums;
using LanbeZa.UI.Core.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>
/// Describes the HiAvatarGroup component.
/// </summary>
public class HiAvatarGroup : HiComponentBase
{
    /// <summary>Gets or sets the configured collection of user or group presentations.</summary>
    [Parameter]
    public IReadOnlyList<UserPresentation> Items { get; set; } = [];
    /// <summary>Gets or sets the configured user or group presentation max visible.</summary>
    [Parameter]
    public int MaxVisible { get; set; } = 5;
    /// <summary>Gets or sets the configured user or group presentation size.</summary>
    [Parameter]
    public HiSize Size { get; set; } = HiSize.Medium;
    /// <summary>Gets or sets the configured accessible label of the group.</summary>
    [Parameter]
    public string Label { get; set; } = "People";
    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Allowed range is 1 to 50. Zero would render only the overflow list.
        if (MaxVisible is < 1 or > 50)
        {
            throw new ArgumentOutOfRangeException(nameof(MaxVisible));
        }
    }
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", Css("hi-avatar-group"));
        builder.AddAttribute(3, "role", "group");
        builder.AddAttribute(4, "aria-label", Label);
        // Only DisplayName and AvatarUrl are passed, so each avatar derives its initials from the
        // name.
        foreach (var item in Items.Take(MaxVisible))
        {
            builder.OpenComponent<HiAvatar>(5);
            builder.AddComponentParameter(16, "Localization", Localization);
            builder.AddComponentParameter(6, "Name", item.DisplayName);
            builder.AddComponentParameter(7, "ImageUrl", item.AvatarUrl);
            builder.AddComponentParameter(8, "Size", Size);
            builder.CloseComponent();
        }
        // Example: 7 items with MaxVisible 5 show five avatars and a "+2" summary listing the two
        // remaining names.
        if (Items.Count > MaxVisible)
        {
            builder.OpenElement(9, "details");
            builder.OpenElement(10, "summary");
            builder.AddContent(11, "+");
            builder.AddContent(12, Items.Count - MaxVisible);
            builder.CloseElement();
            builder.OpenElement(13, "ul");
            foreach (var hidden in Items.Skip(MaxVisible))
            {
                builder.OpenElement(14, "li");
                builder.AddContent(15, hidden.DisplayName);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
