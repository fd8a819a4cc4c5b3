using System;
using System.Threading.Tasks;
using System.Web;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Xml;
using Pelrobex.IManWebUI.Resources;

namespace Pelrobex.IManWebUI.Design {
	/// <summary>
	/// Upload selected job configuration file
	/// </summary>
	public class JobConfigurationUploadHandler : HttpTaskAsyncHandler, System.Web.SessionState.IRequiresSessionState {

		/// <summary>
		/// Gets or sets the JobDefinition loader.
		/// </summary>
		public JobDefinitionLoader JobDefinitionLoader { get; set; }

		/// <summary>
		/// Process the request.  This is an asynchronous method.
		/// </summary>
		/// <param name="context">The HttpContext object.</param>
		public override async Task ProcessRequestAsync(HttpContext context) {
			// A request with no files does nothing and returns an empty response.
			if (context.Request.Files.Count > 0) {
				await ProcessUpload(context);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is reusable.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is reusable; otherwise, <c>false</c>.
		/// </value>
		public override bool IsReusable { get { return false; } }

		/// <summary>
		/// Each upload is parsed as XML, turned into a job definition and then stored. The first
		/// failure stops the loop and is reported as a JSON error.
		/// </summary>
		async Task ProcessUpload(HttpContext context) {
			try {
				for (int i = 0; i < context.Request.Files.Count; i++) {
					// The file is read by the loop index, so each uploaded file is processed
					// once.
					HttpPostedFile file = HttpContext.Current.Request.Files[i];
					if (file.ContentLength > 0) {
						using (System.IO.StreamReader reader = new System.IO.StreamReader(file.InputStream, System.Text.Encoding.UTF8)) {
							System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
							// With no resolver, the parser does not fetch external entities or
							// DTDs that the uploaded file refers to.
							doc.XmlResolver = null;
							doc.LoadXml(reader.ReadToEnd());

							JobDefinition.JobDefinition jobDefinition = JobDefinition.JobDefinition.CreateDefintion(doc);

							await JobDefinitionLoader.CreateDefinition(jobDefinition);
						}
					}
				}
			}
			catch (Exception ex) {
				// The exception message is wrapped in a localised template, so the client sees the
				// cause of the failure.
				var customError = new CustomError {
					ErrorMsg = string.Format(Exceptions.JOB_UPLOAD_EXCEPTION, ex.Message),
				};

				HttpResponse _report = HttpContext.Current.Response;

				_report.Clear();
				// IIS error pages are not suppressed here, even though a JSON body is written.
				_report.TrySkipIisCustomErrors = false;
				_report.ContentType = "application/json; charset=utf-8";
				_report.StatusCode = 500;
				_report.Write(JSONConverter.SerializeObject(customError));
				// This ends the response at once, so nothing written later in the request reaches
				// the client.
				_report.End();
			}
		}

		class CustomError {
			public string ErrorMsg { get; set; }
		}
	}
}
