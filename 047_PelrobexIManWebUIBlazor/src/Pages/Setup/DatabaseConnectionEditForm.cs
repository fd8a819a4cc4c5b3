/*
 * Tests a database connection described by the DTO. The one-argument TryConnection takes the
 * parameter list from the connection string expando component. The second overload copies the DTO
 * and each parameter into a DbConnectionCheckRequest and gives it to the entity check processor
 * under the "DatabaseCheck" key.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.InternalServices.EntityCheck.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class DatabaseConnectionEditForm
{
    [Inject]
    protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }
    private Components.ExpandoStringParameter _connectionStringExpandoString;

    [Parameter]
    public DbConnectionDto DbConnection { get; set; }

    private async Task TryConnection(DbConnectionDto dbConnection)
    {
        // _connectionStringExpandoString must already be set here, or reading ExpandoParameters
        // throws.
        var parameters = _connectionStringExpandoString.ExpandoParameters;

        await TryConnection(dbConnection, parameters);
    }

    private async Task TryConnection(DbConnectionDto dbConnection, List<Utils.ExpandoParameter> parameters)
    {
        // Each Utils.ExpandoParameter becomes the check model's ExpandoStringParameter field by
        // field, IsSensitive included, so sensitive flags reach the check.
        var connectionRequest = new DbConnectionCheckRequest
        {
            Id = dbConnection.Id,
            Description = dbConnection.Description,
            ConnectionString = dbConnection.ConnectionString,
            Parameters = parameters.Select(p => new ExpandoStringParameter
            {
                Name = p.Name,
                Value = p.Value,
                DefaultValue = p.DefaultValue,
                IsSensitive = p.IsSensitive
            }).ToList()
        };

        await EntityCheckRequestProcessor.Process(connectionRequest, "DatabaseCheck");
    }
}
