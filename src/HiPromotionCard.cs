/*
 * Declares a sealed card type that inherits everything from HiCard and adds no members.
 */
namespace LanbeZa.UI.Blazor.Components;

public sealed class HiPromotionCard:HiCard;
