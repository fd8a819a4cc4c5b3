namespace Syncfusion.Windows.Forms
{
    public class ExceptionManager { }
    public class ImageUtil { }
}
