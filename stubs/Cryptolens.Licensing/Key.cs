// Stand-in for SKM.V3.Methods.Key (Cryptolens.Licensing, not served): the calls to the licence server.
// There is no licence server here, so every call refuses: Result is Error with a message, and no key,
// serial or activation is ever handed out. Nothing is sent anywhere.
using SKM.V3.Models;

namespace SKM.V3.Methods
{
    public static class Key
    {
        private const string REFUSED = "The licence server refused the request: no licence server is available to this installation.";

        public static CreateKeyResult CreateTrialKey(string token, CreateTrialKeyModel parameters)
        {
            return new CreateKeyResult { Result = ResultType.Error, Message = REFUSED };
        }

        public static KeyInfoResult Activate(string token, ActivateModel parameters)
        {
            return new KeyInfoResult { Result = ResultType.Error, Message = REFUSED };
        }

        public static BasicResult Deactivate(string token, DeactivateModel parameters)
        {
            return new BasicResult { Result = ResultType.Error, Message = REFUSED };
        }
    }
}
