namespace Syncfusion.Web.UI.WebControls.Shared.Common.Designers
{
    public class CommonDesignerAutoFormat { }
    public class AutoFormatAsStringConverter { }
}
