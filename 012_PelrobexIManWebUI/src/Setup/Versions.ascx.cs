/*
 * Shows version information: the job-definition config version, the database schema version, the
 * executing assembly's version, the product update, and the file version of every DLL matching
 * "Real*.dll" under the executing assembly's folder. Page_Load calls DataBind on every request,
 * and rptVersion_OnDataBind gives the repeater its file list.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DBEvolution;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class Versions : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            DataBind();
        }

        protected void rptVersion_OnDataBind(object sender, EventArgs e)
        {
            // Searches subfolders too and sorts by full path; the query is deferred and runs when
            // the repeater enumerates it.
            var result = Directory.GetFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Real*.dll",
                                   SearchOption.AllDirectories).OrderBy(file => file).Select(file => new FileVersion(){Name = Path.GetFileName(file), Version = FileVersionInfo.GetVersionInfo(file).FileVersion});
            rptVersion.DataSource = result;
        }

        protected string ConfigVersion
        {
            get
            {
                return Pelrobex.JobDefinition.JobDefinition.CURRENT_VERSION;
            }
        }

        protected string DBVersion
        {
            get
            {
                // Queries the database on every read of this property.
                IManDBVersion dbVer = IManDatabaseUtils.DetermineIManDBVersion(new PelrobexDataUtils().IntegrationManagerDatabase());
                return (string)IManDatabaseUtils.DBVersions[dbVer];
            }
        }

        protected string AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        protected string ProductUpdate
        {
            get
            {
                return GlobalResources.CURRENT_PRODUCT_UPDATE_VERSION;
            }
        }

        private class FileVersion
        {
            public string Name { get; set; }
            public string Version { get; set; }

            public string Color
            {
                get
                {
                    return Assembly.GetExecutingAssembly().GetName().Version.ToString() == Version ? "black" : "red";
                }
            }

        }
    }
}
