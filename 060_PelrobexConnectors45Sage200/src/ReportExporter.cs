/*
 * Runs a Sage 200 report layout and sends its output to a file, a printer, or both, with all the
 * work done inside one of two constructors. Each constructor registers the object as a
 * reporting-engine host and takes the export service from the site the engine returns. It then
 * feeds the report its data: selection criteria in one constructor, a transient catalogue list
 * built by reflection in the other. Next it loads the layout file and calls PrintReport once for
 * each requested output. PrintReport picks the file format from the file extension and, for a
 * named printer, sets the printer on the first loaded report through reflection before running it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.Reporting;
using Sage.Common.Collections.Generic;
using Sage.ObjectStore;
using Sage.Reporting.Engine.Integration;
using Sage.Reporting.Model;


namespace Pelrobex.Connectors45.Sage200
{

	/// <summary>
	/// Implements the reporting-engine host interface so that the engine can hand back a site for
	/// this object.
	/// </summary>
	public class ReportExporter : 
		IReportingEngineHost
	{
        /// <summary>
        /// Optional trace sink; when it is null, the creation of new printer settings is not
        /// traced.
        /// </summary>
        private readonly TransformAuditThunker _auditController;
        /// <summary>
        /// Copied to a local and passed by reference into each trace call, together with the
        /// message.
        /// </summary>
        private readonly string _transformId;

        public ReportExporter(TransformAuditThunker auditController, string transformId, string reportFileName, Dictionary<string, object> criteria, string exportFilePath, bool print, string printerName)
		{
				// Runs before the early return below, so it is called even when no output is
				// requested.
				AssemblyFinder2015.FindCore200();
	
            _auditController = auditController;
            _transformId = transformId;
			// With no printer output and no export path there is nothing to produce, so no engine
			// is created.
			if (!print && string.IsNullOrEmpty(exportFilePath))
				return;

            //This is all wrapped up in a method that calls it to ensure that Sage cannot complain. *** DONT CALL DIRECTLY ***
            ReportingEngine engine  = null;
		    IExportService exporter = null;
            try {
                engine = new ReportingEngine();
                // Site is the handle the engine returns for this host, and the export service is
                // fetched from it.
                Site = engine.CreateInstance(this);
                exporter = (IExportService) Site.GetService(ServiceIdentifiers.Export);
                // Each criterion is copied by key into the export service before the layout is
                // loaded.
                foreach (string criteriaId in criteria.Keys)
                    exporter.Criteria.Add(criteriaId, criteria[criteriaId]);
				// Layouts are looked up under reporting\default beneath the application root.
				// Example: root C:\Sage and "Sales.report" give
				// C:\Sage\reporting\default\Sales.report.
				string reportFilePath = Path.Combine(Path.Combine(Application.RootPath, "reporting\\default"), reportFileName);
                exporter.Load(reportFilePath);
                // Passed by value into each run, so the preview flag that PrintReport may add
                // never carries over to the next call.
                const ExportFlags flags = ExportFlags.DefaultedCriteriaReadOnly;
                // When both an export path and print are requested, the report runs twice: first
                // to the file, then to the printer.
                if (!string.IsNullOrEmpty(exportFilePath))
                {
                    ExportType exportType = ExportTypeFromFileName(exportFilePath);
                    PrintReport(exportFilePath, exporter, flags, exportType, printerName);  //Note if you pass Preview as a type it shows preview, but thats not it's job, so no need.
                }
                if (print)
                    PrintReport(string.Empty, exporter, flags, ExportType.Printer, printerName);
            }
            finally {
				// do nothing
            }
		}

        /// <summary>
        /// Variant for reports fed from in-memory objects: transientData is wrapped into a typed
        /// list for the named catalogue, and no selection criteria are used.
        /// </summary>
        public ReportExporter(TransformAuditThunker auditController, string transformId, string reportFileName, string reportCatalogue, MetaDataObjectCollection transientData, string exportFilePath, bool print, string printerName)
		{
            _auditController = auditController;
            _transformId = transformId;
			if (!print && string.IsNullOrEmpty(exportFilePath))
				return;

            ReportingEngine engine = new ReportingEngine();
            Site = engine.CreateInstance(this);
            IExportService exporter = (IExportService) Site.GetService(ServiceIdentifiers.Export);
            IList theCatalog = BuildTransientData(transientData, reportCatalogue);
            // The list is attached to the export service as an attribute keyed by the catalogue
            // name.
            exporter.SetAttribute(reportCatalogue, theCatalog);
			// Unlike in the criteria constructor, the layout path here is joined directly to the
			// application root, with no reporting subfolder.
			string reportFilePath = Path.Combine(Application.RootPath, reportFileName);
			exporter.Load(reportFilePath);
            const ExportFlags flags = ExportFlags.DefaultedCriteriaReadOnly;
            if (!string.IsNullOrEmpty(exportFilePath)) {
                ExportType exportType = ExportTypeFromFileName(exportFilePath);
                // The printer name only matters for the Printer type, so the file export passes an
                // empty one.
                PrintReport(exportFilePath, exporter, flags, exportType, String.Empty);
            }
            if (print)
                PrintReport(string.Empty, exporter, flags, ExportType.Printer, printerName);

		}

		#region IReportingEngineHost Members

		/// <summary>
		/// The host supplies no services of its own: whatever identifier the engine asks for, it
		/// gets null.
		/// </summary>
		public object GetService(Guid identifier)
		{
			return null;
		}

		#endregion

		#region IReportingEngineHost Members

		/// <summary>
		/// Assigned from the engine's CreateInstance in each constructor, before the export service
		/// is fetched.
		/// </summary>
		public IReportingEngineSite Site
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Maps the export file's extension to the ExportType member with the same name, ignoring
		/// case. Example: "C:\out\Sales.PDF" gives ".PDF", lowered to ".pdf" and trimmed to "pdf",
		/// which matches a member whose lowered name is "pdf", if one exists. A path with no
		/// extension yields an empty string and skips the loop. That case throws, as does an
		/// extension that matches no member.
		/// </summary>
		private ExportType ExportTypeFromFileName(string exportFile)
		{
            string fileExt = Path.GetExtension(exportFile).ToLower();
			if (fileExt.Length > 1)
			{
				// Drops the leading dot that Path.GetExtension keeps.
				fileExt = fileExt.Substring(1);
				var types = Enum.GetNames(typeof(ExportType));
                foreach (string type in types) {
                    if (type.ToLower() == fileExt)
                        return Converter.ConvertTo<ExportType>(type);
                }
			}
			throw new Sage200ImportException(string.Format( Sage200Rsrc.PRINT_EXPORT_INVALID_EXPORT_TYPE, exportFile));
		}

		/// <summary>
		/// Basically all the code in here is strage as HELL and I would have expected
		/// Sage to supply this, so someone made the wrong control flags which is why we are needing
		/// all this corrective code.
		/// </summary>
		/// <param name="exportFilePath"></param>
		/// <param name="exportService"></param>
		/// <param name="flags"></param>
		/// <param name="exportType"></param>
		/// <param name="printerName"></param>
		private bool PrintReport(string exportFilePath, IExportService exportService, ExportFlags flags,
			ExportType exportType, string printerName)
		{
            //The conditions below mean that we have to set the printer using the controller BEFORE we
            //run the report IF it is a PRINTER AND if the printer has a value.
            //If the printerName is not set we leave with usual Sage behaviour
		    if (exportType == ExportType.Printer && !string.IsNullOrEmpty(printerName)) {
                // Reads the Reports list, and then each entry's Report property, by name from the
                // runtime types; only public instance properties are searched.
                Type exportServiceType = exportService.GetType();
                System.Reflection.PropertyInfo reportsProperty = exportServiceType.GetProperty("Reports",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                var reportsList = reportsProperty.GetValue(exportService, null) as IList;
			    // Configuring a printer needs a loaded report, so an empty list raises an import
			    // error and the report does not run.
			    if (reportsList.Count == 0)
			        throw new Sage200ImportException(Sage200Rsrc.REPORT_EXPORTER_NO_RPT);

                // Only the first loaded report gets the printer name.
                object firstReport = reportsList[0];
                var reportProp = firstReport.GetType().GetProperty("Report");

                IReport theRpt = reportProp.GetValue(firstReport, null) as IReport;
                // A layout with no printer settings gets new ones naming the printer, and the
                // creation is traced; existing settings just have their printer name replaced.
                if (theRpt.PaperLayout.PrinterSettings == null) {
                    var printSettings = new PrinterSettings();
                    printSettings.PrinterName = printerName;
                    theRpt.PaperLayout.PrinterSettings = printSettings;
                    if (_auditController != null) {
                        string transformId = _transformId;
                        string message = "ReportExporter - PrintSettings NULL - Created";
                        _auditController.WriteTrace(ref transformId, ref message);
                    }
			    }
			    else {
			        var projector = theRpt.PaperLayout.PrinterSettings;
                    projector.PrinterName = printerName;
			    }
            }
			else {
                // Every non-printer type, and a printer type with an empty name, runs with the
                // preview-mode flag added to the caller's flags.
                flags |= ExportFlags.ReportInPreviewMode;   //If thats the case then set the preview mode. (odd I know).
            }
            // Returns the engine's run result, which neither constructor reads.
            return exportService.Run(exportType, exportFilePath, flags);
		}

        /// <summary>
        /// Builds a TransientDataList of the catalogue's type and fills it with one catalogue
        /// object per input item. Each object is made by calling that type's constructor with the
        /// item as its only argument. An empty input gives an empty list.
        /// </summary>
        private IList BuildTransientData(MetaDataObjectCollection reportData, string catalogName)
        {
            IList transientDataList = null;
            Type theCatalogType = GetCatalogType(catalogName);

            Type reportListGen = typeof(TransientDataList<>);
            transientDataList = Activator.CreateInstance(reportListGen.MakeGenericType(new Type[] { theCatalogType })) as IList;
            foreach (object dataObj in reportData)
            {
                object newCatalogObject = Activator.CreateInstance(theCatalogType, new object[]{ dataObj });
                transientDataList.Add(newCatalogObject);
            }
            return transientDataList;
        }

        private Type GetCatalogType(string catalogName)
        {
            // Calls ReportHelper's non-public static GetCatalogType through reflection, passing
            // the catalogue name; a result that is not a Type comes back as null.
            var method = typeof(ReportHelper).GetMethod("GetCatalogType", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            object catalogType = method.Invoke(null, new object[] { catalogName });
            return catalogType as Type;
        }
        
    }
}
