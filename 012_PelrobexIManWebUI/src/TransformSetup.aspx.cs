/*
 * Hosts the editor control for one transform of the job definition held by the loaded-job manager.
 * Page_Init needs a query string naming the transform's hash code and a new-transform flag, and
 * throws when the job or transform cannot be found. It starts a transaction on the transform on
 * first load only and keeps the hash code in ViewState. LoadControlIntoContent picks a user
 * control by transform type, and for read and write transforms by subtype. SetTransform then hands
 * that control the mediator, job, transform and parent transform before it joins ContentPanel.
 * OnPreRender registers the client scripts and tells the layout controller whether the transform
 * is a task.
 */
namespace Pelrobex.IManWebUI
{
	using Pelrobex.InternalServices.MetaData.Client;
	using System.Collections.Generic;
	using System.ServiceModel;

	using Pelrobex.JobDefinition;

	using Pelrobex.Resources;
	using Pelrobex.Utils;

	using Pelrobex.IManWebUI.Resources;

	using System.Web;
	using System.Web.Configuration;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI;

	using Pelrobex.JobDefinition.Model;
	using Pelrobex.InternalServices.Client;
	using Pelrobex.InternalServices.MetaData.Model;
	using System;

	public class TransformSetup : Page
	{
		/// <summary>
		/// ViewState key under which TransformHashId keeps the transform's hash code across
		/// postbacks.
		/// </summary>
		private const string VIEWSTATE_VAR_TFM_HASHCODE_ID = "TransformDefHashCode";

		protected HtmlHead Head1;
		protected HtmlForm form1;
		protected ScriptManager PageScriptManager;
		protected Panel ContentPanel;

		/// <summary>
		/// The associated Transform Definition Hash Code
		/// </summary>
		private string TransformHashId
		{
			get { return (string)ViewState[VIEWSTATE_VAR_TFM_HASHCODE_ID]; }
			// Null or empty removes the key, so the getter then returns null rather than an empty
			// string.
			set
			{
				// Remove if null or empty
				if (string.IsNullOrEmpty(value))
				{
					ViewState.Remove(VIEWSTATE_VAR_TFM_HASHCODE_ID);
				}
				else
				{
					ViewState[VIEWSTATE_VAR_TFM_HASHCODE_ID] = value;
				}
			}
		}

		/// <summary>
		/// These three are not assigned in this class; Page_Init and RegisterScript call
		/// LoadedJobDefinitionManager directly, so it must be set before Init, while Mediator is
		/// only passed on to controls that expose a Mediator property.
		/// </summary>
		public MediatR.IMediator Mediator { get; set; }
		public IMetaDataClient MetaDataClient { get; set; }
		public Pelrobex.JobDefinition.ILoadedJobDefinitionManager LoadedJobDefinitionManager { get; set; }


		protected void Page_Init(object sender, EventArgs e)
		{
            TransformDefinition transformDef = null;
			string transformHashId = string.Empty;
			bool isNewTransform = false;

			// A loaded state with no job definition ends the request with the session-reset
			// message.
			Pelrobex.JobDefinition.JobDefinition jobDef = LoadedJobDefinitionManager.GetLoadedState().JobDefinition;

			if (jobDef == null)
			{
                throw new Exception(Resources.Exceptions.SESSION_STATE_RESET);
			}

			// Any query string at all passes this test and the hash code is then checked against
			// the job; with no query string, the error message is formatted with an empty hash
			// code.
			if (Request.QueryString.Count > 0)
			{
				transformHashId = Request.QueryString[GlobalResources.XML_GENERIC_HASHCODE_ID];
				// Convert.ToBoolean returns false for a missing value and parses "true" or "False"
				// in any case, but throws FormatException for other text such as "1".
				isNewTransform = System.Convert.ToBoolean(Request.QueryString[IManAdmin.RESPONSE_VAR_TFM_SETUP_IS_NEW]);

				if (!jobDef.HasTransformByHash(transformHashId))
				{
					throw new Exception(string.Format(Exceptions.TFM_SETUP_INVALID_TFM_HASHCODE, transformHashId));
				}
			}
			else
			{
				throw new Exception(string.Format(Exceptions.TFM_SETUP_INVALID_TFM_HASHCODE, transformHashId));
			}


			// Resolves the transform by the validated hash code; the transaction below is begun
			// only on an initial GET, and postbacks skip it.
			transformDef = jobDef.TransformDefinitionByHash(transformHashId);

			// Need to do this for new and existing transforms unless we are a post back, which will create a new job context
			if (!IsPostBack)
			{
				// we're not in a postback
				transformDef.BeginTransaction();
			}

			// Copies the hash code into ViewState; an empty one removes the key instead.
			TransformHashId = transformDef.HashCode;

            // Loading the control during Init, on every request, lets it be rebuilt before
            // ViewState and postback data are restored, so its state and events survive a
            // postback.
            LoadControlIntoContent(transformDef, isNewTransform, jobDef);
		}

		/// <summary>
		/// Loads the Transfor Controll into the transform content based on type and sub type
		/// </summary>
		private void LoadControlIntoContent(TransformDefinition transformDef, bool isNewTransform, Pelrobex.JobDefinition.JobDefinition jobDef)
		{
			// Stays null for a transform type without a case here, or for a write subtype that is
			// defined but unmatched; then nothing is added to the page and no error is raised.
			Control uiControl = null;

			switch (transformDef.TransformType)
			{
				case TransformTypes.eRead:
					int subType = 0;

					// Enum.IsDefined checks that the integer subtype is a named eInputReaderType
					// value; an undefined number goes to the FormatException in the else branch.
					if (Enum.IsDefined(typeof(eInputReaderType), transformDef.TransformSubType))
					{
						subType = transformDef.TransformSubType;

						switch ((eInputReaderType)subType)
						{
							case eInputReaderType.eCSVReader:
								uiControl = LoadControl("CSVReader.ascx");
								break;
							case eInputReaderType.eDBReader:
								uiControl = LoadControl("DBReader.ascx");
								break;
							case eInputReaderType.eFixedLengthReader:
								uiControl = LoadControl("FixedWidthReader.ascx");
								break;
							case eInputReaderType.eJSONReader:
								uiControl = LoadControl("JSONReader.ascx");
								break;
							case eInputReaderType.eXMLReader:
								uiControl = LoadControl("XMLReader.ascx");
								break;
                                                         case eInputReaderType.eXLReader:
                                                               uiControl = LoadControl("ExcelReader.ascx");
                                                               break;
                                                         case eInputReaderType.eSageCRMReader:
                                                               uiControl = LoadControl("SageCRMReader.ascx");
                                                               break;
							case eInputReaderType.eCustomReader:
								uiControl = LoadControl("CustomReader.ascx");
                                                               break;
                                                         case eInputReaderType.eHttpRequestReader:
                                                               uiControl = LoadControl("HttpRequestReader.ascx");
                                                               break;
                                                         case eInputReaderType.eParameterReader:
                                                               uiControl = LoadControl("ParameterReader.ascx");
                                                               break;
                                                         case eInputReaderType.eFormURLEncodedReader:
                                                               uiControl = LoadControl("FormURLEncodedReader.ascx");
                                                               break;
							// Reached by defined reader subtypes that have no control here, which
							// also throw.
							default:
								// Transform Special Transform type not known
								throw new FormatException(string.Format(Exceptions.TFM_SETUP_CANNOT_PARSE_TFM_SUBTYPE, transformDef.TransformSubType));
						}
					}
					else
					{
						// Transform Special Transform type not known
						throw new FormatException(string.Format(Exceptions.TFM_SETUP_CANNOT_PARSE_TFM_SUBTYPE, transformDef.TransformSubType));
					}
					break;
				case TransformTypes.eTranslate:
					uiControl = LoadControl("TranslateTransform.ascx");
					break;
				case TransformTypes.eAggregate:
					uiControl = LoadControl("AggregateTransform.ascx");
					break;
				case TransformTypes.eFilter:
					uiControl = LoadControl("FilterTransform.ascx");
					break;
				case TransformTypes.eFlatten:
					uiControl = LoadControl("FlattenTransform.ascx");
					break;
				case TransformTypes.eGenerate:
					uiControl = LoadControl("GenerateTransform.ascx");
					break;
				case TransformTypes.eHeirarchy:
					uiControl = LoadControl("HeirarchyTransform.ascx");
					break;
				case TransformTypes.eMap:
					uiControl = LoadControl("MapTransform.ascx");
					break;
				case TransformTypes.eSort:
					uiControl = LoadControl("SortTransform.ascx");
					break;
				case TransformTypes.eWrite:
					int outputSubType = 0;

					// Unlike the reader switch, the writer switch below has no default, so a
					// defined but unlisted writer subtype leaves uiControl null.
					if (Enum.IsDefined(typeof(eOutputWriterType), transformDef.TransformSubType))
					{
						outputSubType = transformDef.TransformSubType;

						switch ((eOutputWriterType)outputSubType)
						{
							case eOutputWriterType.eCSVWriter:
								uiControl = LoadControl("CSVWriter.ascx");
								break;
							case eOutputWriterType.eDBWriter:
								uiControl = LoadControl("DBWriter.ascx");
								break;
							case eOutputWriterType.eXMLWriter:
								uiControl = LoadControl("XMLWriter.ascx");
								break;
							case eOutputWriterType.eXLWriter:
								uiControl = LoadControl("ExcelWriter.ascx");
								break;
							case eOutputWriterType.eFixedLengthWriter:
								uiControl = LoadControl("FixedWidthWriter.ascx");
								break;
							case eOutputWriterType.eJSONWriter:
								uiControl = LoadControl("JSONWriter.ascx");
								break;
							case eOutputWriterType.eFormURLWriter:
								uiControl = LoadControl("FormURLEncodedWriter.ascx");
								break;
                                                         case eOutputWriterType.eRedirectWriter:
                                                               uiControl = LoadControl("RedirectWriter.ascx");
                                                               break;
						}
					}
					else
					{
						// Transform Special Transform type not known
						throw new FormatException(string.Format(Exceptions.TFM_SETUP_CANNOT_PARSE_TFM_SUBTYPE, transformDef.TransformSubType));
					}
					break;

                                 // All system connector types share one editor control.
                                 case TransformTypes.eSageAccpac:
                                 case TransformTypes.eSage200:
                                 case TransformTypes.eSageCRM:
                                 case TransformTypes.eSalesForce:
                                 case TransformTypes.eCybersource:
                                 case TransformTypes.eSagePay:
                                 case TransformTypes.eSage50:
                                 case TransformTypes.eSageX3:
                                 case TransformTypes.eCustomConnector:
                                         uiControl = LoadControl("SystemConnectorTransform.ascx");
                                         break;

                                 case TransformTypes.eTaskScript:
                                 	uiControl = LoadControl("TaskScript.ascx");
                                 	break;
                                 case TransformTypes.eTaskEmail:
                                 	uiControl = LoadControl("TaskEmail.ascx");
                                 	break;
                                 case TransformTypes.eTaskExecute:
                                 	uiControl = LoadControl("TaskProcess.ascx");
                                 	break;
                                 case TransformTypes.eTaskFileSystem:
                                 	uiControl = LoadControl("TaskFile.ascx");
                                 	break;
                                 case TransformTypes.eTaskFTP:
                                 	uiControl = LoadControl("TaskFTP.ascx");
                                 	break;
                         }

			// The control is configured before it joins ContentPanel's Controls collection.
			if (uiControl != null)
			{
				SetTransform(uiControl, transformDef, isNewTransform, jobDef);

				// Add to conttrols collection
				this.ContentPanel.Controls.Add(uiControl);
			}
		}

		/// <summary>
		/// Sets the transform on the metadata control, as with the meta data screen, reduces the flex in the code behind required to operate
		/// </summary>
		private void SetTransform(Control uiControl, TransformDefinition transformDef, bool isNewTransform, Pelrobex.JobDefinition.JobDefinition jobDef)
		{
			//Transformable
			var transformablIntf = (ITransformUISetup)uiControl;

			// Set mediator if successful
			var mediatorProp = transformablIntf.GetType().GetProperty("Mediator");

			// The Mediator property is looked up by name on the control's runtime type, so
			// controls without one are skipped; the cast above throws InvalidCastException if the
			// control does not implement ITransformUISetup.
			if (mediatorProp != null)
			{
				mediatorProp.SetValue(transformablIntf, Mediator);
			}

			// The job definition is passed before the transform, and the parent, if any, comes
			// last.
			transformablIntf.JobDefinition(jobDef);
			transformablIntf.Transform(transformDef, isNewTransform);

			// The parent is looked up by ID through jobDef.TransformDefinition, not by hash code
			// like the transform itself.
			if (!string.IsNullOrEmpty(transformDef.ParentId))
			{
				transformablIntf.PreviousTransform(jobDef.TransformDefinition(transformDef.ParentId));
			}
		}



		/// <summary>
		/// Scripts are registered at PreRender, so they are emitted on every request, including
		/// postbacks.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			RegisterScript();
		}

		private void RegisterScript()
		{
			// Each script file is registered before the startup statement that constructs its
			// object.
			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/js/UserOptions.js", true);
			// The "x = x || new ..." form keeps an instance that already exists, so a repeated
			// startup script does not replace it.
			string userOptsInstStmt = "var _userOptions = _userOptions || new UserOptions('.', '{ }');";
			ScriptManager.RegisterStartupScript(this, typeof(Pelrobex.IManWebUI.IntManAdmin), "userOptsStartup", userOptsInstStmt, true);

			//Include the script controlling layout in the page.
			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/js/ScreenDivider.js", true);
			// Produces "var _screenDivider = _screenDivider || new
			// ScreenDivider('Transform.Separator', 35);".
			string screenDivStartupScript = string.Format("var _screenDivider = _screenDivider || new ScreenDivider('{0}', {1});", "Transform.Separator", 35);
			ScriptManager.RegisterStartupScript(this, typeof(TransformSetup), "screenDivider", screenDivStartupScript, true);

			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/js/TransformLayoutController.js", true);
			// The job and transform are resolved again from the loaded state and the query string
			// rather than from TransformHashId.
			Pelrobex.JobDefinition.JobDefinition jobDef = LoadedJobDefinitionManager.GetLoadedState().JobDefinition;
			string tfmHashCode = Request.QueryString[GlobalResources.XML_GENERIC_HASHCODE_ID];
			TransformTypes tfmType = jobDef.TransformDefinitionByHash(tfmHashCode).TransformType;

			// True only for the five task types: email, execute, script, file system and FTP.
			bool display = (tfmType==TransformTypes.eTaskEmail||tfmType==TransformTypes.eTaskExecute||tfmType==TransformTypes.eTaskScript||tfmType==TransformTypes.eTaskFileSystem||tfmType==TransformTypes.eTaskFTP);
			// bool.ToString gives "True" or "False", which is lowered here to a JavaScript
			// literal, e.g. "new TransformLayoutController(true);".
			string tfmLayoutInstStmt = "var _tfmLayout = _tfmLayout || new TransformLayoutController(" + display.ToString().ToLowerInvariant() + ");";
			ScriptManager.RegisterStartupScript(this, typeof(TransformSetup), "tfmLayout", tfmLayoutInstStmt, true);
		}
	}
}
