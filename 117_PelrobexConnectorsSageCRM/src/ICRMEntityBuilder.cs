/*
 * Declares a single contract that builds CRMEntities from an entity id and type string.
 */
using System;

namespace Pelrobex.Connectors.SageCRM
{
    public interface ICRMEntityBuilder
    {
        CRMEntities GetCRMEntities(String entID,String entType);
    }//interface ICRMEntityBuilder
}//namespace Pelrobex.Connectors.SageCRM
