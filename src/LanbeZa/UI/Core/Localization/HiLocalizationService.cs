using System.Reflection;
using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Localization;
/// <summary>Gives the built-in English text of CoreText for a key; an unknown key gives the key.</summary>
public sealed class HiLocalizationService : IHiLocalizationService
{
    private static readonly Dictionary<string, string> Texts = typeof(CoreText)
        .GetFields(BindingFlags.Public | BindingFlags.Static)
        .ToDictionary(field => field.Name, field => (string)field.GetRawConstantValue()!, StringComparer.Ordinal);
    public string GetText(string key) => Texts.GetValueOrDefault(key, key);
}
