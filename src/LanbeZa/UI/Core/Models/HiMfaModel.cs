using System.ComponentModel.DataAnnotations;

namespace LanbeZa.UI.Core.Models;
/// <summary>The field of the multi-factor form.</summary>
public sealed class HiMfaModel
{
    [Required]
    public string Code { get; set; } = "";
}
