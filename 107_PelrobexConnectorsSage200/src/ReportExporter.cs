/*
 * Runs a Sage 200 report through the reporting engine and sends it to an export file, a printer,
 * or both. Each constructor does all the work. It registers this object as the engine host, gets
 * the export service, supplies either named criteria or a transient data list, and loads the
 * report file. It then calls PrintReport once for an export and once for printing. The export
 * format comes from the export file's extension, and a named printer is applied by reflecting into
 * the loaded report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Printing;
using Sage.ObjectStore;
using Sage.Accounting;
using Sage.Reporting.Engine.Integration;
using Sage.Reporting.Model;
using Pelrobex.Utils;


namespace Pelrobex.Connectors.Sage200
{
  public class ReportExporter : IReportingEngineHost
  {
    public ReportExporter(string reportFileName, Dictionary<string, object> criteria, string exportFilePath, bool print, string printerName)
    {           
      // Called before the early return, so even a constructor call that does nothing else runs it.
      AssemblyFinder2015.FindCore200();

      // Only run engine if asked for print or export. Unfortunate BAM work around to correct Sage problem running reports THROUGH BAM
      if (!print && string.IsNullOrEmpty(exportFilePath)) return; 

      ReportingEngine reportingEngine = null;     
      IExportService exportService = null;

      // CreateInstance hands back the site from which the export service is obtained; the Site
      // property keeps it for the object's lifetime.
      reportingEngine = new ReportingEngine();
      this.Site = reportingEngine.CreateInstance(this);
      exportService = (IExportService)this.Site.GetService(ServiceIdentifiers.Export);
      

      // Each dictionary entry becomes a report criterion under the same name before the report is
      // loaded.
      foreach(string criteriaName in criteria.Keys)
      {
        exportService.Criteria.Add(criteriaName, criteria[criteriaName]);
      }


      // Report files are looked up under the Sage root's reporting\default folder; for example,
      // name.report resolves to RootPath\reporting\default\name.report.
      string rptPath = Path.Combine(Path.Combine(Application.RootPath, "reporting\\default"), reportFileName);

      exportService.Load(rptPath);
           
      // DialogSuppression is always on in this constructor, whether exporting or printing.
      ExportFlags flags = ExportFlags.DialogSuppression | ExportFlags.AutoGenerateKey;

      // Export runs before printing; when both are requested, the same loaded report is run twice.
      if (!string.IsNullOrEmpty(exportFilePath))
      {
        ExportType convertType = ExportTypeFromFileName(exportFilePath);
        PrintReport(exportFilePath, exportService, flags, convertType, printerName);
      }
      if (print)
      {
        PrintReport(string.Empty, exportService, flags, ExportType.Printer, printerName);
      }
    }

    public ReportExporter(string reportFileName, string reportCatalogue, MetaDataObjectCollection transientData, string exportFilePath, bool print, string printerName)
    {
      //Only run engine if asked for print or export. Unfortunate BAM work around to correct Sage problem running reports THROUGH BAM
      if (!print && string.IsNullOrEmpty(exportFilePath)) return;

      ReportingEngine reportingEngine = new ReportingEngine();
      this.Site = reportingEngine.CreateInstance(this);

      IExportService exportService = (IExportService)this.Site.GetService(ServiceIdentifiers.Export);

      // The objects in transientData are wrapped in the catalogue's data type and attached to the
      // service under the catalogue name before the report is loaded.
      IList list = this.BuildTransientData(transientData, reportCatalogue);

      // Set the attribute using the transient data object list.
      exportService.SetAttribute(reportCatalogue, list);

      // Here the report path is relative to RootPath itself, not to the reporting folder.
      exportService.Load(Path.Combine(Application.RootPath, reportFileName));

      // Only AutoGenerateKey is set here. PrintReport adds DialogSuppression for exports, which
      // pass an empty printer name, and for printing without a named printer.
      ExportFlags flags = ExportFlags.AutoGenerateKey;

      if (!string.IsNullOrEmpty(exportFilePath))
      {
        ExportType exportType = ExportTypeFromFileName(exportFilePath);
        PrintReport(exportFilePath, exportService, flags, exportType, string.Empty);
      }
      if (print)
      {
        PrintReport(string.Empty, exportService, flags, ExportType.Printer, printerName);
      }
    }

    #region IReportingEngineHost Members
    
    /// <summary>
    /// The host offers no services to the engine.
    /// </summary>
    public object GetService(Guid identifier)
    {
      return null;
    }

    public IReportingEngineSite Site
    {
      get;
      set;
    }

    #endregion

    /// <summary>
    /// Export type
    /// </summary>
    private ExportType ExportTypeFromFileName(string exportFile)
    {
      // The extension, lower-cased and without its dot, must equal an ExportType name compared in
      // lower case; for example, "out.PDF" becomes "pdf". A file with no extension, or only a
      // trailing dot, throws.
      string convertToString = Path.GetExtension(exportFile).ToLower();

      if (convertToString.Length > 1)
      {
        convertToString = convertToString.Substring(1);
        foreach (string exportName in Enum.GetNames(typeof(ExportType)))
        {
          if (exportName.ToLower() == convertToString)
          {
            return Converter.ConvertTo<ExportType>(exportName);
          }
        }
      }

      throw new Sage200ImportException(string.Format(Sage200Rsrc.PRINT_EXPORT_INVALID_EXPORT_TYPE, exportFile));
    }

    /// <summary>
    /// prints report
    /// </summary>
    private bool PrintReport(string exportFilePath, IExportService exportService, ExportFlags flags, Sage.Reporting.Engine.Integration.ExportType exportType, string printerName)
    {

      // A named printer is set on the first loaded report's paper layout, reached by reflection
      // through the service's public Reports list and the entry's Report property. The print
      // dialog is not suppressed in that branch, while exports and unnamed printing get
      // DialogSuppression added.
      if (exportType == Sage.Reporting.Engine.Integration.ExportType.Printer && !string.IsNullOrEmpty(printerName))
      {
        var reportsCollectionProperty = exportService.GetType().GetProperty("Reports", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        var reports = (reportsCollectionProperty.GetValue(exportService, null) as IList);
        if (reports.Count == 0)
        {
          throw new Sage200ImportException(Sage200Rsrc.REPORT_EXPORTER_NO_RPT);
        }
        var reportPawn = reports[0];
        var reportProperty = reportPawn.GetType().GetProperty("Report");
        var report = reportProperty.GetValue(reportPawn, null) as IReport;
        if (report.PaperLayout.PrinterSettings == null)
        {
          PrinterSettings ps = new PrinterSettings();
          ps.PrinterName = printerName;
          report.PaperLayout.PrinterSettings = ps;
          TraceWriter.WriteTrace("ReportExporter - PrintSettings NULL - Created");
        }
        else
        {
          report.PaperLayout.PrinterSettings.PrinterName = printerName;
        }
      }
      else
      {
        flags |= ExportFlags.DialogSuppression;
      }

      // The result is returned, but neither constructor checks it.
      return exportService.Run(exportType, exportFilePath, flags);
    }

    private IList BuildTransientData(MetaDataObjectCollection reportData, string catalogName)
    {
      IList transientDataList = null;
      Type catalogType = GetCatalogType(catalogName);

      // Builds a TransientDataList closed over the catalogue type, and passes each source object
      // to that type's one-argument constructor.
      transientDataList = Activator.CreateInstance(typeof(Sage.Accounting.Reporting.TransientDataList<>).MakeGenericType(catalogType)) as IList;

      foreach (object obj in reportData)
      {
        object dataObject = Activator.CreateInstance(catalogType, new object[] { obj });
        transientDataList.Add(dataObject);
      }

      return transientDataList;
    }

    private Type GetCatalogType(string catalogName)
    {
      //Using reflection as this is currently an internal class.
      return typeof(Sage.Accounting.Reporting.ReportHelper).GetMethod("GetCatalogType", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { catalogName }) as Type;
    }
  }
}
