// Stand-in for Sage 200's Sage.Reporting.Engine.Integration namespace (assembly Sage.Reporting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Reporting.Engine.Integration
{
    public enum ExportFlags
    {
        DialogSuppression,
        AutoGenerateKey,
        DefaultedCriteriaReadOnly,
        ReportInPreviewMode,
    }

    public enum ExportType
    {
        Printer,
    }

    public partial interface IExportService
    {
        dynamic Run(params object[] args);
        dynamic Criteria { get; set; }
        dynamic Load(params object[] args);
        dynamic SetAttribute(params object[] args);
    }

    public partial interface IReport
    {
        dynamic PaperLayout { get; set; }
    }

    public partial interface IReportingEngineHost
    {
    }

    public partial interface IReportingEngineSite
    {
        dynamic GetService(params object[] args);
    }

    public partial class ReportingEngine : Sage.ObjectStore.MetaDataObject
    {
        public ReportingEngine(params object[] args) : base(args) { }
        public dynamic CreateInstance(params object[] args) => Invoke("CreateInstance", args);
    }

    public partial class ServiceIdentifier : Sage.ObjectStore.MetaDataObject
    {
        public ServiceIdentifier(params object[] args) : base(args) { }
    }

    public partial class ServiceIdentifiers : Sage.ObjectStore.PersistentObjectCollection<Sage.Reporting.Engine.Integration.ServiceIdentifier>
    {
        public ServiceIdentifiers(params object[] args) : base(args) { }
        public static dynamic Export { get; set; }
    }
}
