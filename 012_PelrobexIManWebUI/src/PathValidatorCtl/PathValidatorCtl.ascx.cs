/*
 * Wraps a path textbox and a custom validator, checking the path on the server and, through a
 * script widget, in the browser. On postback, the server handler sends the text to a controller
 * method chosen by PathSyntax and by whether a namespace control is attached. It blocks until that
 * call returns, then copies the result into the validator. Before rendering, it loads the shared
 * script and creates one widget per instance, named after the outer panel's client ID. The
 * validator's client-side function points at that widget's validatePath method.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controllers;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition.Model.PathValidator;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.IManWebUI.PathValidatorCtl
{
	public partial class PathValidatorCtl : UserControl, IValidator
	{
		private const string JSLIB_PATH = "/js/PathValidatorLib.js";

		public PathValidationSyntax PathSyntax { get; set; }

		public string Path
		{
			get { return PathTextBox.Text; }
			set { PathTextBox.Text = value; }
		}

		public bool Enabled
		{
			get { return PathTextBox.Enabled; }
			set { PathTextBox.Enabled = value; }
		}
		
		public string ValidationGroup { get; set; }
		public XmlNameSpaceDeclarer XmlNamespaceControl { get; set; }

		protected void Page_Load(object sender, EventArgs e)
		{
			// Handler subscriptions are not kept across requests, so the handler is attached on
			// every load, postbacks included.
			PathValidator.ServerValidate += new ServerValidateEventHandler(PathValidator_ServerValidate);
			// Makes args.Value in the server handler carry the textbox's text.
			PathValidator.ControlToValidate = PathTextBox.ID;
		}

		public BaseValidator Validator
		{
			get { return PathValidator; }
		}

		private void PathValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			var pathValidatorController = new PathValidatorController();

			Pelrobex.JobDefinition.Model.PathValidator.ValidationResult validationResult = null;

			var pathValdidationRequest = new ValidatePathRequest()
			{
				Path = args.Value
			};

			switch (PathSyntax)
			{
				case PathValidationSyntax.JSON:
					// RunSync blocks the request thread until the asynchronous controller call
					// completes.
					validationResult = AsyncHelpers.RunSync(() => pathValidatorController.ValidateJSONPath(pathValdidationRequest));
					break;
				case PathValidationSyntax.Xml:
					// Without a namespace control, the path is checked as a plain XPath; with one,
					// its declared namespaces travel in the request.
					if (XmlNamespaceControl == null)
					{
						// validate no namespace xml xpath
						validationResult = AsyncHelpers.RunSync(() => pathValidatorController.ValidateXmlPath(pathValdidationRequest));
					}
					else
					{
						// validate namespaced xml xpath
						pathValdidationRequest.Namespaces = XmlNamespaceControl.Namespaces.ToArray();
						validationResult =
							 AsyncHelpers.RunSync(() => pathValidatorController.ValidateNamespacedXmlPath(pathValdidationRequest));
					}
					break;
			}

			args.IsValid = validationResult.IsSuccess;
			// The result's Exception text becomes the message the validator shows.
			PathValidator.ErrorMessage = validationResult.Exception;
		}
		
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			RegisterScript();
		}

		private void RegisterScript()
		{
			var outerClientId = ValidatorOuter.ClientID;

			// For example, an outer ClientID of "ctl00_Main_Outer" gives the global variable
			// "ctl00_Main_OuterPathValidatorCtl".
			var scriptWidgetName = $"{outerClientId}PathValidatorCtl";

			ScriptUtils.RegisterClientScript(this, JSLIB_PATH, true);

			// The syntax is passed to the script as its integer enum value.
			var jsInit = XmlNamespaceControl == null
				? $"var {scriptWidgetName} = new PathValidator('{outerClientId}', '{(int)PathSyntax}');"
				: $"var {scriptWidgetName} = new PathValidator('{outerClientId}', '{(int)PathSyntax}', '{XmlNamespaceControl.ListBoxClientID}');";

			// The key includes the client ID, so several instances on one page each register their
			// own startup script.
			var scriptName = outerClientId + "PathValidatorStartup";

			// This name must match the variable declared in jsInit, or client validation cannot
			// find the widget.
			PathValidator.ClientValidationFunction = scriptWidgetName + ".validatePath";

			ScriptManager.RegisterStartupScript(this, typeof(PathValidatorCtl), scriptName, jsInit, true);
		}

		public string ErrorMessage
		{
			get { return PathValidator.ErrorMessage; }
			set { }
		}

		public bool IsValid
		{
			get { return PathValidator.IsValid; }
			set { PathValidator.IsValid = value; }
		}

		public void Validate()
		{
			PathValidator.Validate();
		}
	}
}
