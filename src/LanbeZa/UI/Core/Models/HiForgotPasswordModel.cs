using System.ComponentModel.DataAnnotations;

namespace LanbeZa.UI.Core.Models;
/// <summary>The field of the forgot-password form.</summary>
public sealed class HiForgotPasswordModel
{
    [Required, EmailAddress]
    public string Email { get; set; } = "";
}
