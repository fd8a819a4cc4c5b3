/*
 * A page whose code-behind adds no behavior: Page_Load is empty, so everything the page does comes
 * from what it declares itself. It sits in the same namespace as the JsonServiceFactoryTest
 * service.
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
    public partial class JsonServiceFactoryTestPage : System.Web.UI.Page
    {
        /// <summary>
        /// Nothing is done on load, so this class handles first requests and postbacks the same
        /// way.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
