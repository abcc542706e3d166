namespace LanbeZa.UI.Core.Abstracts;
/// <summary>Gives the text shown for a text key.</summary>
public interface IHiLocalizationService
{
    string GetText(string key);
}
