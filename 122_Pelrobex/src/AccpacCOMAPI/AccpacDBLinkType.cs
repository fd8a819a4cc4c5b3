// Stands in for the Sage 300 COM API's database link enums, as the compiler embeds interop types (beside
// tagErrorPriority). Their values are handed to ACCPAC.Advantage Session.OpenDBLink as its DBLinkType/DBLinkFlags.
namespace AccpacCOMAPI
{
    public enum AccpacDBLinkType
    {
        accAppLink = 1,
        accSysLink = 2
    }

    public enum AccpacDBLinkFlags
    {
        eReadWrite = 0,
        eReadOnly = 1
    }
}
