namespace Syncfusion.Web.UI.WebControls.Shared.Common
{
    public interface IAutoFormat { }
    public class WebResourceManager { }
    public enum EResourceScope { Startup, Component, Scripts, Shared, Window }
    public class CommonAutoFormatBase { }
    public class AutoFormatImpl { }
    public class Utilities { }
    public class SerializationHelpers { }
    public class JScriptSerializer { }
}
