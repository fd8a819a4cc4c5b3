using System.Text.Json;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// General tools that aren't specific to one part of the application, such as version
/// information.
/// </summary>
public class MiscellaneousTools
{
    private readonly IEntityCheckClient _entityCheckClient;

    public MiscellaneousTools(IEntityCheckClient entityCheckClient = null)
    {
        _entityCheckClient = entityCheckClient;
    }

    /// <summary>
    /// Current product and database versions; without an entity-check client, the built-in
    /// configuration and product-update versions.
    /// </summary>
    public async Task<string> GetIManVersion()
    {
        // Without a client there is no database version to read; dbVersion is null and
        // softwareVersion is left out, so callers must not expect the same fields in both shapes.
        if (_entityCheckClient == null)
            return JsonSerializer.Serialize(new
            {
                dbVersion = (string)null,
                configVersion = JobDefinition.JobDefinition.CURRENT_VERSION,
                productUpdate = Resources.GlobalResources.CURRENT_PRODUCT_UPDATE_VERSION
            });

        try
        {
            DBVersion versions = await _entityCheckClient.GetVersionsAsync();
            return JsonSerializer.Serialize(new
            {
                dbVersion = versions.DbVersion,
                configVersion = versions.ConfigVersion,
                productUpdate = versions.ProductUpdate,
                softwareVersion = versions.SoftwareVersion
            });
        }
        catch (Exception ex)
        {
            // Failures are returned as an error result instead of being thrown to the caller.
            return ToolError.Json("Could not retrieve version information: " + ex.Message);
        }
    }
}
