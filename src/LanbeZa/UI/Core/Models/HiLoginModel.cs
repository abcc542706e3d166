/*
 * Holds login form input checked by data annotations: Email and Password are required, RememberMe
 * is optional.
 */
using System.ComponentModel.DataAnnotations;

namespace LanbeZa.UI.Core.Models;
/// <summary>The fields of the login form.</summary>
public sealed class HiLoginModel
{
    /// <summary>
    /// Required rejects a null or empty Email; EmailAddress then checks its format.
    /// </summary>
    [Required, EmailAddress]
    public string? Email { get; set; }
    [Required]
    public string? Password { get; set; }
    public bool RememberMe { get; set; }
}
