using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// Loads and persists the signed-in user's cross-device options, resolved per action from the signed-in username
/// </summary>
public interface IUserOptionsService
{
    /// <summary>
    /// Reads the signed-in user's options from the server
    /// </summary>
    Task<UserOptions> GetAsync();

    /// <summary>
    /// Writes the signed-in user's options to the server
    /// </summary>
    void Save();
}
