// Stand-in for Sage 200's Sage.Common.Data.DbKey (the Sage 200 SDK is a host these machines lack): a record key, made
// from its text form by the connectors.
namespace Sage.Common.Data
{
    public partial class DbKey
    {
        private string _key;

        public static explicit operator DbKey(string key) => new DbKey { _key = key };

        public override string ToString() => _key ?? base.ToString();
    }
}
