namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// The CRM entities an ICRMEntityBuilder returns for an entity id and type.
    /// </summary>
    public class CRMEntities
    {
    }
}
