using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using Sage.Reporting.Engine.Integration;
using Pelrobex.Utils;
using System.Runtime.InteropServices;
using Sage.Common.Collections.Generic;
using System.Data;
using System.Reflection;
using Sage.ObjectStore;
using System.Drawing.Printing;
using Sage.Reporting.Model;
namespace Pelrobex.Connectors45.Sage200 {
    /// <summary>
    /// Exports a Sage 200 report to inbox.
    /// Based on the Sage200 example code.
    /// </summary>
    public class ReportExporter: IReportingEngineHost {
        /// <summary>
        /// All work happens in the constructor. With no export path and no printing it returns at
        /// once and leaves Site null. The report is loaded from reporting\default under the
        /// accounting root path. Export runs before printing, so both can happen in one call.
        /// </summary>
        public ReportExporter(string reportFileName, Dictionary<string, object> criteria, string exportFilePath, bool print, string printerName) {
            AssemblyFinder2015.FindCore200();
            if (!print && string.IsNullOrEmpty(exportFilePath)) return;
            ReportingEngine engine = new ReportingEngine();
            Site = engine.CreateInstance(this);
            IExportService export = Site.GetService(ServiceIdentifiers.Export) as IExportService;
            // build criteria for report.
            foreach (String criterion in criteria.Keys) {
                export.Criteria.Add(criterion, criteria[criterion]);
            }
            // construct a file location for the report file
            string reportFile = Path.Combine(Path.Combine(Sage.Accounting.Application.RootPath, "reporting\\default"), reportFileName);
            // load the report into the Export service
            export.Load(reportFile);
            // The Print flag is set here even for file export.
            ExportFlags noIconFlags = ExportFlags.NoIcons | ExportFlags.Print;
            if (!string.IsNullOrEmpty(exportFilePath)) {
                ExportType type = ExportTypeFromFileName(exportFilePath);
                // use run to perform export. 
                PrintReport(exportFilePath, export, noIconFlags, type, printerName);
            }
            if (print) {
                PrintReport(string.Empty, export, noIconFlags, ExportType.Printer, printerName);
            }
        }

        /// <summary>
        /// Unlike the other constructor, this one skips FindCore200 and loads the report directly
        /// under the root path. The report's data comes from the supplied objects rather than from
        /// criteria.
        /// </summary>
        public ReportExporter(string reportFileName, string reportCatalogue,
            MetaDataObjectCollection transientData, string exportFilePath, bool print, string printerName) {
            if (!print && string.IsNullOrEmpty(exportFilePath)) return;
            ReportingEngine engine = new ReportingEngine();
            Site = engine.CreateInstance(this);
            IExportService export = Site.GetService(ServiceIdentifiers.Export) as IExportService;
            IList dataSource = BuildTransientData(transientData, reportCatalogue);
            export.SetAttribute(reportCatalogue, dataSource);
            // load the report into the Export service
            export.Load(Path.Combine(Sage.Accounting.Application.RootPath, reportFileName));
            ExportFlags noIconFlags = ExportFlags.NoIcons;
            if (!string.IsNullOrEmpty(exportFilePath)) {
                // determine the type of report to generate.
                ExportType type = ExportTypeFromFileName(exportFilePath);
                // use run to perform export. 
                PrintReport(exportFilePath, export, noIconFlags, type, string.Empty);
            }
            if (print) {
                // Use code from Sage to print directly. Use the Campaign Management code as a base for this code.
                PrintReport(string.Empty, export, noIconFlags, ExportType.Printer, printerName);
            }
        }

        #region properties

        public IReportingEngineSite Site { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// Returns the service that implements a particular interface.
        /// </summary>
        /// <param name="identifier">GUID of interface.</param>
        /// <returns>Service.</returns>
        public object GetService(Guid identifier) {
            // we dont support any extra services unless we need them in the future.
            return null;
        }

        /// <summary>
        /// Matches the extension case-insensitively against ExportType names. For example,
        /// "out.XYZ" is compared as "xyz" with each lowercased name. A missing or bare "."
        /// extension throws.
        /// </summary>
        private ExportType ExportTypeFromFileName(string exportFile) {
            string ext = Path.GetExtension(exportFile).ToLower();
            if (ext.Length > 1) {
                ext = ext.Substring(1);     //remove leading '.'
                foreach (string name in Enum.GetNames(typeof(ExportType))) {
                    if (name.ToLower() == ext) {
                        return Converter.ConvertTo<ExportType>(name);
                    }
                }
            }
            throw new Sage200ImportException(String.Format(Sage200Rsrc.PRINT_EXPORT_INVALID_EXPORT_TYPE, exportFile));
        }

        /// <summary>
        /// Perpares the Sage report to be printed
        /// </summary>
        /// <param name="exportFilePath"></param>
        /// <param name="exportService"></param>
        /// <param name="flags"></param>
        /// <param name="exportType"></param>
        /// <param name="printerName"></param>
        /// <returns></returns>
        private bool PrintReport(string exportFilePath, IExportService exportService, ExportFlags flags, ExportType exportType, string printerName) {


            // A printer name can only be applied through the export service's non-public report
            // objects, so reflection is used. With no printer name, the Print flag is added
            // instead.
            if ((exportType == ExportType.Printer)
                && !string.IsNullOrEmpty(printerName)) {
                // Sage200 example. Allows use of the default printer
                Type exportServiceType = exportService.GetType();
                PropertyInfo reportsProperty = exportServiceType.GetProperty("Reports", BindingFlags.Instance | BindingFlags.Public);
                IList reports = reportsProperty.GetValue(exportService, null) as IList;
                if (reports.Count == 0) {
                    throw new Sage200ImportException(Sage200Rsrc.REPORT_EXPORTER_NO_RPT);
                }
                // Only the first loaded report receives the printer name.
                object reportExport = reports[0];
                PropertyInfo reportProperty = reportExport.GetType().GetProperty("Report");
                IReport report = reportProperty.GetValue(reportExport, null) as IReport;
                if (report.PaperLayout.PrinterSettings == null) {
                    PrinterSettings settings = new PrinterSettings();
                    settings.PrinterName = printerName;
                    report.PaperLayout.PrinterSettings = settings;
                    TraceWriter.WriteTrace("ReportExporter - PrintSettings NULL - Created");
                }
                else {
                    PrinterSettings settings = report.PaperLayout.PrinterSettings;
                    settings.PrinterName = printerName;
                }
            } else {
                flags = flags | ExportFlags.Print;
            }
            return exportService.Run(exportType, exportFilePath, flags);
        }

        /// <summary>
        /// Wraps each supplied object in a new instance of the catalogue type, built by its
        /// constructor that takes that object. The instances are collected in a TransientDataList
        /// of that type.
        /// </summary>
        private IList BuildTransientData(MetaDataObjectCollection reportData, string catalogName) {
            // create first instance of our report catalogue.
            IList dataSource = null;
            Type catalogType = GetCatalogType(catalogName);
            Type sourceType = typeof(Sage.Accounting.Reporting.TransientDataList<>);
            dataSource = Activator.CreateInstance(sourceType.MakeGenericType(catalogType)) as IList;
            // create a clone of a report source.
            foreach (object sourceObject in (BindingArrayList<object>)reportData) {
                object item = Activator.CreateInstance(catalogType, sourceObject);
                dataSource.Add(item);
            }
            return dataSource;
        }

        /// <summary>
        /// Calls the non-public static GetCatalogType of ReportHelper by reflection.
        /// </summary>
        private Type GetCatalogType(string catalogName) {
            // get the internal ReportHelper type.
            MethodInfo getCatalogMethod = typeof(Sage.Accounting.Reporting.ReportHelper).GetMethod(
                "GetCatalogType", BindingFlags.NonPublic | BindingFlags.Static);
            return getCatalogMethod.Invoke(null, new object[] { catalogName }) as Type;
        }
        #endregion
    }
}
