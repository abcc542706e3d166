namespace LanbeZa.UI.Core.Options;
/// <summary>The product's logo and name.</summary>
public sealed class BrandingOptions
{
    public string? LogoUrl { get; set; }
    public string LogoAlt { get; set; } = "";
    public string ProductName { get; set; } = "";
}
