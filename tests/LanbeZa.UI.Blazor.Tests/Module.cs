namespace LanbeZa.UI.Blazor.Tests;

/// <summary>The address under which bUnit's renderer imports the library's script module.</summary>
internal static class Module
{
    public const string Url = "http://localhost/_content/LanbeZa.UI.Assets/js/lanbeza.js";
}
