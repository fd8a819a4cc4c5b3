// Stand-in for Sage 200's Sage.Accounting.TimesheetAndExpenses namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.TimesheetAndExpenses
{
    public partial class ActivityComponent : Sage.ObjectStore.MetaDataObject
    {
        public ActivityComponent(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
    }

    public partial class ActivityGroupFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public ActivityGroupFactory(params object[] args) : base(args) { }
        public static ActivityGroupFactory Factory { get; } = new ActivityGroupFactory();
        public dynamic FetchTimesheetProject(params object[] args) => Invoke("FetchTimesheetProject", args);
    }

    public partial class ActivityItem : Sage.Accounting.TimesheetAndExpenses.ActivityComponent
    {
        public ActivityItem(params object[] args) : base(args) { }
    }

    public partial class ChargeRateType : Sage.ObjectStore.MetaDataObject
    {
        public ChargeRateType(params object[] args) : base(args) { }
        public dynamic ChargeRateTypeID { get => GetValue("ChargeRateTypeID"); set => SetValue("ChargeRateTypeID", value); }
    }

    public partial class ChargeRateTypesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public ChargeRateTypesFactory(params object[] args) : base(args) { }
        public static ChargeRateTypesFactory Factory { get; } = new ChargeRateTypesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class ChargeRateTypes : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.TimesheetAndExpenses.ChargeRateType>
    {
        public ChargeRateTypes(params object[] args) : base(args) { }
    }

    public partial class ChargeRate : Sage.ObjectStore.MetaDataObject
    {
        public ChargeRate(params object[] args) : base(args) { }
    }

    public partial class ChargeRates : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.TimesheetAndExpenses.ChargeRate>
    {
        public ChargeRates(params object[] args) : base(args) { }
    }

    public partial class CostRateType : Sage.ObjectStore.MetaDataObject
    {
        public CostRateType(params object[] args) : base(args) { }
        public dynamic CostRateTypeID { get => GetValue("CostRateTypeID"); set => SetValue("CostRateTypeID", value); }
    }

    public partial class CostRateTypesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public CostRateTypesFactory(params object[] args) : base(args) { }
        public static CostRateTypesFactory Factory { get; } = new CostRateTypesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class CostRateTypes : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.TimesheetAndExpenses.CostRateType>
    {
        public CostRateTypes(params object[] args) : base(args) { }
    }

    public partial class CostRate : Sage.ObjectStore.MetaDataObject
    {
        public CostRate(params object[] args) : base(args) { }
    }

    public partial class CostRates : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.TimesheetAndExpenses.CostRate>
    {
        public CostRates(params object[] args) : base(args) { }
    }

    public enum CostRevenueTypeEnum
    {
        ePCAll,
        Cost,
    }

    public partial class ExceptionManager : Sage.ObjectStore.MetaDataObject
    {
        public ExceptionManager(params object[] args) : base(args) { }
        /// <summary>
        /// The arguments are ignored and every call throws NotSupportedException, so no caller gets
        /// past this point in this stub; the Sage 200 method is implemented rather than refusing
        /// every call.
        /// </summary>
        public static dynamic Throw(params object[] args) => throw new System.NotSupportedException("The Sage 200 stand-in does not provide ExceptionManager.Throw.");
    }

    public partial interface ITimesheet
    {
    }

    public enum PCIntegrationOptionTypeEnum
    {
        ePCSalesLedger,
        Timesheets,
    }

    public partial class PCProjectsFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectsFactory(params object[] args) : base(args) { }
        public static PCProjectsFactory Factory { get; } = new PCProjectsFactory();
        public dynamic FetchProjects(params object[] args) => Invoke("FetchProjects", args);
    }

    public partial class PCProjects : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.ProjectCosting.PCProject>
    {
        public PCProjects(params object[] args) : base(args) { }
    }

    public partial class PersonFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PersonFactory(params object[] args) : base(args) { }
        public static PersonFactory Factory { get; } = new PersonFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class Person : Sage.ObjectStore.MetaDataObject
    {
        public Person(params object[] args) : base(args) { }
    }

    public partial class TimeRecordFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public TimeRecordFactory(params object[] args) : base(args) { }
        public static TimeRecordFactory Factory { get; } = new TimeRecordFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public enum TimeRecordStatusEnum
    {
        ePending,
        eConfirmed,
        ePosted,
        Authorised,
        Posted,
        Submitted,
    }

    public partial class TimeRecord : Sage.ObjectStore.MetaDataObject
    {
        public TimeRecord(params object[] args) : base(args) { }
        public dynamic Resource { get => GetValue("Resource"); set => SetValue("Resource", value); }
        public dynamic ActivityGroup { get => GetValue("ActivityGroup"); set => SetValue("ActivityGroup", value); }
        public dynamic ActivityItem { get => GetValue("ActivityItem"); set => SetValue("ActivityItem", value); }
        public dynamic StartDate { get => GetValue("StartDate"); set => SetValue("StartDate", value); }
        public dynamic PeriodWorkSpan { get => GetValue("PeriodWorkSpan"); set => SetValue("PeriodWorkSpan", value); }
        public dynamic HumanResource { get => GetValue("HumanResource"); set => SetValue("HumanResource", value); }
        public dynamic ChargeRate { get => GetValue("ChargeRate"); set => SetValue("ChargeRate", value); }
        public dynamic CostRate { get => GetValue("CostRate"); set => SetValue("CostRate", value); }
        public dynamic SetStatus(params object[] args) => Invoke("SetStatus", args);
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic RecordNumberString { get => GetValue("RecordNumberString"); set => SetValue("RecordNumberString", value); }
    }

    public partial class TimesheetsConfigFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public TimesheetsConfigFactory(params object[] args) : base(args) { }
        public static TimesheetsConfigFactory Factory { get; } = new TimesheetsConfigFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class TimesheetsConfig : Sage.ObjectStore.MetaDataObject
    {
        public TimesheetsConfig(params object[] args) : base(args) { }
        public dynamic AllowTimesheetUserEntry { get => GetValue("AllowTimesheetUserEntry"); set => SetValue("AllowTimesheetUserEntry", value); }
        public dynamic RequireTimesheetAuthorisation { get => GetValue("RequireTimesheetAuthorisation"); set => SetValue("RequireTimesheetAuthorisation", value); }
        public dynamic ProjectIntegration { get => GetValue("ProjectIntegration"); set => SetValue("ProjectIntegration", value); }
        public dynamic FinancialsIntegration { get => GetValue("FinancialsIntegration"); set => SetValue("FinancialsIntegration", value); }
    }

    public partial class WorkSpanFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public WorkSpanFactory(params object[] args) : base(args) { }
        public static WorkSpanFactory Factory { get; } = new WorkSpanFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }
}
