// Stand-in for Sage 200's sign-on client (Sage.MMS.SAA.Client; the Sage 200 SDK is a host these machines lack): the
// stand-in has no sign-on service, so logon and the add-on file synchronisation have nothing to do.
namespace Sage.MMS.SAA.Client
{
    public partial class SAAClientAPI
    {
        public static void Logon(LogonFlags flags, SessionSourceEnum source = default)
        {
        }
    }

    public partial class AddOnManagerSingleton
    {
        public static AddOnManagerSingleton Instance { get; } = new AddOnManagerSingleton();

        public void SynchroniseClientFiles()
        {
        }
    }
}
