// Stands in for the Sage 300 COM API's AccpacSession and AccpacErrors interfaces, as the compiler embeds interop
// types (beside tagErrorPriority): only the members this part calls. The COM library is not on these machines and
// nothing here creates them; the connector reaches Sage 300 through ACCPAC.Advantage by reflection.
namespace AccpacCOMAPI
{
    public interface AccpacSession
    {
        AccpacErrors Errors { get; }
    }

    public interface AccpacErrors
    {
        int Count { get; }

        void Get(int index, out string description, out tagErrorPriority priority, out string source, out string param, out string context, out int helpContext);
    }
}
