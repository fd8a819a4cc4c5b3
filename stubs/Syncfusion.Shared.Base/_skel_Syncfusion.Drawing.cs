namespace Syncfusion.Drawing
{
    public class BrushInfo { }
}
