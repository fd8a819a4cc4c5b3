namespace Syncfusion.Runtime.Serialization
{
    public class AppStateSerializer { }
}
