namespace LanbeZa.UI.Core.Models;
/// <summary>A step of a wizard dialog.</summary>
public sealed record HiWizardStep
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
}
