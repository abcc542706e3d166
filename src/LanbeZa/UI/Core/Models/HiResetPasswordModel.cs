using System.ComponentModel.DataAnnotations;

namespace LanbeZa.UI.Core.Models;
/// <summary>The fields of the reset-password form; the confirmation must match.</summary>
public sealed class HiResetPasswordModel
{
    [Required]
    public string? Password { get; set; }
    [Required, Compare(nameof(Password))]
    public string? ConfirmPassword { get; set; }
}
