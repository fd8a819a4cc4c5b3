/*
 * Edits file-watch definitions in a grid whose data comes from SQL data sources. FileEventDS feeds
 * the grid and JobsDS supplies the job rows, and both receive the same connection string on every
 * load. Save copies the form's ID, description, job, path and filter into the grid record and adds
 * up the checked event boxes into a single WATCHTYPE bit mask; EndEdit then hands the write to the
 * grid and its data source. Grid exceptions become a message, with a separate text for duplicate
 * IDs, and PreRender puts that message into the form's ExceptionLabel.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Syncfusion.Grouping;
using System.IO;
using System.Data.SqlClient;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Resources;


namespace Pelrobex.IManWebUI.Setup
{
	public class FileEvents : System.Web.UI.UserControl
	{
		/// <summary>
		/// Holds the error message for the current request, which PreRender shows.
		/// </summary>
		private String exception;

		protected UpdatePanel GridPanel;
		protected GridGroupingControl FileEventGrid;
		protected SqlDataSource FileEventDS;
		protected SqlDataSource JobsDS;
		protected ExceptionHandler ExceptionDisplayHandler;

		private void FileEventGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
		{
			Exception ex = e.Exception;

			// A primary key violation gets a message that names the ID typed in WatchIDTB; other
			// SQL errors show their own message.
			if (ex.GetType() == typeof(SqlException))
			{
				SqlException sqlEx = (SqlException)ex;

				if (sqlEx.Number == (int)SqlExceptionInfo.PRIMARY_KEY_VIOLATION)
				{
					TextBox idText = FileEventGrid.FormEditCell.FindControl("WatchIDTB") as TextBox;

					exception = String.Format(Exceptions.SETUP_CTL_DUPLICATE_PKEY, idText.Text);
				}
				else
				{
					exception = sqlEx.Message;
				}
			}
			else
			{
				exception = String.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, ex.Message);
			}

			// Cancelling keeps the grid from rethrowing the exception.
			e.Cancel = true;

		}

		/// <summary>
		/// Runs on every request, postbacks included, so the connection strings and event handlers
		/// are in place before the grid raises its postback events.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			BindConnectionToDataSources();

			FileEventGrid.BarButtonItemClicked += new Syncfusion.Web.UI.WebControls.Grid.Grouping.BarButtonItemClickEventHandler(FileEventGrid_BarButtonItemClicked);
            FileEventGrid.ExceptionRaised += new ExceptionRaisedEventHandler(FileEventGrid_ExceptionRaised);
			FileEventGrid.PreRender += new EventHandler(FileEventGrid_PreRender);
           
		}

        /// <summary>
        /// Writes the last server error's message into the response and clears the error, which
        /// stops normal error handling.
        /// </summary>
        private void Page_Error(Object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();

            Response.Write(Server.GetLastError().Message);
            Server.ClearError();
        }

        void FileEventGrid_PreRender(object sender, EventArgs e)
        {
            if (FileEventGrid.FormEditCell != null)
            {
                Label label = FileEventGrid.FormEditCell.FindControl("ExceptionLabel") as Label;

                label.Text = exception;
            }
        }

		private void FileEventGrid_BarButtonItemClicked(object source, Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarItemClickEventArgs e)
		{
			if (FileEventGrid.TableDescriptor.FormEditMode != TableEditMode.New &&
				FileEventGrid.TableDescriptor.FormEditMode != TableEditMode.Edit)
			{
				return;
			}

			if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save)
			{
				// Uses the record under edit if there is one, otherwise the new record.
				Record record = FileEventGrid.FormEditCell.CurrentEditRecord;

				if (record == null)
				{
					record = FileEventGrid.FormEditCell.CurrentAddNewRecord;
				}

				TextBox id = FileEventGrid.FormEditCell.FindControl("WatchIDTB") as TextBox;

				// The ID is written only while its box is enabled; a disabled box leaves the
				// record's key unchanged.
				if (id.Enabled)
				{
					record.SetValue("WATCHID", id.Text);
				}

				TextBox desc = FileEventGrid.FormEditCell.FindControl("DescriptionTB") as TextBox;
				record.SetValue("WATCHDESC", desc.Text);

				DropDownList jobDD = FileEventGrid.FormEditCell.FindControl("JobDD") as DropDownList;
				record.SetValue("JOBID", jobDD.SelectedItem.Value);

				TextBox path = FileEventGrid.FormEditCell.FindControl("PathTB") as TextBox;
				record.SetValue("PATH", path.Text);

				TextBox filter = FileEventGrid.FormEditCell.FindControl("FilterTB") as TextBox;
				record.SetValue("FILTER", filter.Text);

				// Each checked box adds its WatcherChangeTypes flag (Created 1, Deleted 2, Changed
				// 4, Renamed 8), so Created plus Deleted gives 1 + 2 = 3.
				int dbWatchType = 0;
				CheckBox chkbox = FileEventGrid.FormEditCell.FindControl("CreateEventChkBox") as CheckBox;

				dbWatchType = GetChangeTypeValue(WatcherChangeTypes.Created, chkbox);

				chkbox = FileEventGrid.FormEditCell.FindControl("ModifiedEventChkBox") as CheckBox;

				dbWatchType += GetChangeTypeValue(WatcherChangeTypes.Changed, chkbox);

				chkbox = FileEventGrid.FormEditCell.FindControl("RenamedEventChkBox") as CheckBox;

				dbWatchType += GetChangeTypeValue(WatcherChangeTypes.Renamed, chkbox);

				chkbox = FileEventGrid.FormEditCell.FindControl("DeletedEventChkBox") as CheckBox;

				dbWatchType += GetChangeTypeValue(WatcherChangeTypes.Deleted, chkbox);

				record.SetValue("WATCHTYPE", dbWatchType);

                // EndEdit commits the record to the data source, and SQL errors that result come
                // back through ExceptionRaised.
                FileEventGrid.Table.EndEdit();

				e.Handled = true;
            
			}

			if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
			{
                FileEventGrid.Table.CancelEdit();
				e.Handled = true;
			}

			if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
			{
				FileEventGrid.DataBind();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Returns the row in JobsDS whose trimmed JOBID equals the edited record's JOBID, giving
		/// the index for the job drop-down; a new row or no match gives -1.
		/// </summary>
		protected int GetJobIndex()
		{
			GridRecord record = FileEventGrid.FormEditCell.CurrentEditRecord;

			if (record != null)
			{
				string jobId = (string)record.GetValue("JOBID");
				
				// Look the job up in the underlying data source.
				DataView view = (DataView)JobsDS.Select(new System.Web.UI.DataSourceSelectArguments());

				for (int i = 0; i < view.Count; i++)
				{
					if (jobId == view[i]["JOBID"].ToString().Trim())
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the flag's integer value when the box is checked and 0 otherwise.
		/// </summary>
		private int GetChangeTypeValue(WatcherChangeTypes watcherType, CheckBox cb)
		{
			if (cb.Checked)
			{
				return (int)watcherType;
			}
			return 0;
		}

		/// <summary>
		/// True when every bit of watcherType is set in the stored WATCHTYPE; for example, stored 5
		/// (Created + Changed) with Changed 4 gives 5 &amp; 4 = 4, which is true. It returns false
		/// when no record is being edited or the value does not parse.
		/// </summary>
		protected bool GetWatchType(WatcherChangeTypes watcherType, GridFormEditCell container)
		{
			if (FileEventGrid.FormEditCell.CurrentEditRecord != null)
			{
				try
				{
					WatcherChangeTypes dbWatchType = (WatcherChangeTypes)Enum.Parse(typeof(WatcherChangeTypes), GetFieldValue("WATCHTYPE", container));

					return (watcherType & dbWatchType) == (watcherType);
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}

		

		protected string GetFieldValue(string fieldName, GridFormEditCell container)
		{
			return container.CurrentRecord.GetValue(fieldName).ToString();
		}

		/// <summary>
		/// Sets both data sources' connection strings; a failure goes to ExceptionDisplayHandler
		/// instead of being thrown.
		/// </summary>
		private void BindConnectionToDataSources()
		{
			try
			{
				string cs = Pelrobex.Utils.PelrobexDataUtils.ConnectionString();

				FileEventDS.ConnectionString = cs;
				JobsDS.ConnectionString = cs;
			}
			catch (Exception ex)
			{
				this.ExceptionDisplayHandler.Exception = ex; 
			}
		}
	}
}
