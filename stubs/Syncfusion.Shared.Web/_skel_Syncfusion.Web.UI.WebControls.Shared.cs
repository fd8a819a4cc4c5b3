namespace Syncfusion.Web.UI.WebControls.Shared
{
    public interface IScriptProviderService { }
    public interface ICallbackResourceProvider { }
    public class ImgButtonControl : System.Web.UI.WebControls.WebControl { }
    public class ImageHolder { }
    public class Utilities { }
    public class NumericTextBox : System.Web.UI.WebControls.TextBox { }
    public class CurrencyTextBox : System.Web.UI.WebControls.TextBox { }
    public class MaskedEditTextBox : System.Web.UI.WebControls.TextBox { }
    public class DropDownCalendarControl : System.Web.UI.WebControls.WebControl { }
    public class MultiColumnDropDownCombo : System.Web.UI.WebControls.WebControl { }
    public class Window : System.Web.UI.WebControls.WebControl { }
    public enum SelectionMode { None, Disabled, MultiSimple, MultiExtended }
}
