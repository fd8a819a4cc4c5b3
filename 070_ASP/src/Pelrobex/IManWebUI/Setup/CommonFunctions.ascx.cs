/*
 * Keeps a grid of project functions in step with a function library held in session state. Adding
 * or updating a row hashes the function body and stores the body in the grid's "CommonFunctions"
 * dictionary under that hash. The body is then passed to the session library. That library is
 * built on the first edit from the ProjectID query string, the current user and the executor's
 * maximum function time, then reused for later edits. Grid exceptions are handed to ShowException.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.CodeDom.Compiler;
using System.Security.Permissions;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.IManWebUI;
using Pelrobex.Membership;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
#endregion

namespace Pelrobex.IManWebUI.Setup
{
    public partial class CommonFunctions : System.Web.UI.UserControl
    {
        public void CommonFunctionsGrid_ExceptionRaised(object sender, Syncfusion.Grouping.ExceptionRaisedEventArgs args)
        {
            ShowException(args.Exception);
        }

        public void CommonFunctionsGrid_DataSourceControlRowAdding(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowAddingEventArgs args)
        {
            // A missing body becomes an empty string, so hashing and storing never receive null.
            string sFunctionBody = (args.Values["FunctionBody"] == null) ? "" : args.Values["FunctionBody"].ToString();

            // The hash is written back into the row values so the row carries the same key used in
            // the dictionary.
            args.Values["hashcode"] = GenerateFunctionHash(sFunctionBody);

            Dictionary<string, string> functions = CommonFunctionsGrid.Data["CommonFunctions"] as Dictionary<string, string>;
            // Assigning through the indexer means a body whose hash already exists overwrites that
            // entry instead of throwing.
            functions[args.Values["hashcode"].ToString()] = sFunctionBody;
            ProjectFunctionLibrary library = this.ProjectFunctionLibrary;
            // The library is built only when the session holds none, so every later add or update
            // in the session reuses it.
            if (library == null)
            {
                // int.Parse throws if ProjectID is absent or not numeric, which aborts the add
                // before the library is created.
                int iProjectID = int.Parse(this.Request.QueryString["ProjectID"]);

                library = new ProjectFunctionLibrary(iProjectID.ToString(),"", this.Context.User.Identity.Name, UserFunctions.GetUserProject(this.Context.User.Identity.Name, iProjectID));
                JobExecutor executor = new JobExecutor(this.Profile.ResourceLibraryXML);
                int iMaximumProcessingTime = executor.MaximumFunctionExecutionTime;
                // Seeds the library with one Item carrying the project id, the time limit, this
                // machine's name and the profile's projects folder.
                library.Parse("<FunctionLibrary><Item id=\"" + this.Request.QueryString["ProjectID"] + "\" name=\"\" maxprocessingtime=\"" + iMaximumProcessingTime.ToString() + "\"><Host name=\"\"><Machine>" + Environment.MachineName + "</Machine><ProjectFolder>" + Profile["ProjectsFolder"].ToString() + "</ProjectFolder></Host></Item></FunctionLibrary>");

                // Storing the library in the session is what lets the null check above skip
                // rebuilding on later requests.
                ProjectFunctionLibrary = library;
            }
            library.AddFunction(sFunctionBody);
        }

        /// <summary>
        /// Reads and writes the session key "FunctionLibrary". It is null until the first add or
        /// update in the session creates a library.
        /// </summary>
        public ProjectFunctionLibrary ProjectFunctionLibrary 
        {
            get
            {
                return Session["FunctionLibrary"] as ProjectFunctionLibrary;
            }
            set { Session["FunctionLibrary"] = value;}
        }

        public void CommonFunctionsGrid_DataSourceControlRowUpdating(object sender, Syncfusion.Web.UI.WebControls.Grid.Grouping.GridDataSourceControlRowUpdateEventArgs args)
        {

            Dictionary<string, string> functions = CommonFunctionsGrid.Data["CommonFunctions"] as Dictionary<string, string>;
            string sFunctionBody = (args.Values["FunctionBody"] == null) ? "" : args.Values["FunctionBody"].ToString();
            // the row's old entry goes first, so an edited body replaces it and a cleared one deletes it
            if (args.Values["hashcode"] != null)
                functions.Remove(args.Values["hashcode"].ToString());
            // The new hash is computed only after the old key is removed, so an unchanged body is
            // simply re-added under the same key.
            args.Values["hashcode"] = GenerateFunctionHash(sFunctionBody);
            string hashCode = args.Values["hashcode"].ToString();
            functions[hashCode] = sFunctionBody;
            // A whitespace-only body such as "  " is first inserted under its hash and then
            // removed here, leaving the dictionary without it.
            if (sFunctionBody.Trim() == "")
            {
                functions.Remove(hashCode);
            }
            ProjectFunctionLibrary library = this.ProjectFunctionLibrary;
            if (library == null)
            {
                int iProjectID = int.Parse(this.Request.QueryString["ProjectID"]);
                library = new ProjectFunctionLibrary(iProjectID.ToString(), "", this.Context.User.Identity.Name, UserFunctions.GetUserProject(this.Context.User.Identity.Name, iProjectID));
                JobExecutor executor = new JobExecutor(this.Profile.ResourceLibraryXML);
                int iMaximumProcessingTime = executor.MaximumFunctionExecutionTime;
                library.Parse("<FunctionLibrary><Item id=\"" + this.Request.QueryString["ProjectID"] + "\" name=\"\" maxprocessingtime=\"" + iMaximumProcessingTime.ToString() + "\"><Host name=\"\"><Machine>" + Environment.MachineName + "</Machine><ProjectFolder>" + Profile["ProjectsFolder"].ToString() + "</ProjectFolder></Host></Item></FunctionLibrary>");

                ProjectFunctionLibrary = library;
            }
            library.AddFunction(sFunctionBody);            
        }
   
        public void Table_CurrentRecordContextChange(object sender, Syncfusion.Grouping.CurrentRecordContextChangeEventArgs args)
        {            
            
            GridFormEditCell ec = sender as GridFormEditCell;

            // Nothing runs unless the sender is a form edit cell with a current record.
            if (ec == null || ec.CurrentRecord==null)
                return;

            
            
        }
    }
}
