using LanbeZa.UI.Core.Models;

namespace LanbeZa.UI.Core.Abstracts;
/// <summary>Loads grid pages; the library's caller implements it.</summary>
public interface IHiGridDataProvider<TItem>
{
    Task<GridResult<TItem>> GetPageAsync(GridQuery query, CancellationToken cancellationToken);
}
