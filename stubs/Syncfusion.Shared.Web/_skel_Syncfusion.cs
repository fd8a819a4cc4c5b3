namespace Syncfusion
{
    public class SharedWebAssembly { }
}
