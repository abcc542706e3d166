/*
 * Numeric field whose Step is preset to 0.01 in the constructor.
 */
namespace LanbeZa.UI.Blazor.Components;

public sealed class HiCurrencyField : HiNumericField
{
    public HiCurrencyField()
    {
        Step=0.01m;
    }
}
