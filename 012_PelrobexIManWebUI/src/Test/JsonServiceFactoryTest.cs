/*
 * A WCF test service has a single operation that always throws an exception, so a caller receives
 * a fault.
 */
using Pelrobex.IManWebUI.WCF;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Security.Permissions;
using Pelrobex.IManWebUI.FileTransfer;
using Pelrobex.Utils;
using System;
using System.ServiceModel.Channels;
using System.Web.Security;
using Autofac;
using Pelrobex.Utils.Entities;
using Pelrobex.Services.Membership.Model;
using Pelrobex.DataService.Agg;
using Pelrobex.DataService.TransactionQueue;
using Pelrobex.Resources;
using Pelrobex.DataService.EntityStore;
using Pelrobex.DataService.Tree;
using Pelrobex.Data.Repository.RestClient;
using Pelrobex.Data.Repository.Service;
using Pelrobex.Data.Repository.Domain;

namespace Pelrobex.IManWebUI.Test
{
    [ServiceContract]
    public interface IJsonServiceFactoryTest
    {
        [OperationContract]
        void ThrowAnError();
    }

    /// <summary>
    /// Required compatibility means the service can only be hosted with ASP.NET compatibility mode
    /// turned on. IncludeExceptionDetailInFaults sends the exception's details to the client inside
    /// the fault.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class JsonServiceFactoryTest : IJsonServiceFactoryTest
    {
        public void ThrowAnError()
        {
            // Every call ends here, so the caller always gets a fault carrying the message "This
            // is an exception".
            throw new Exception("This is an exception");
        }
    }
}
