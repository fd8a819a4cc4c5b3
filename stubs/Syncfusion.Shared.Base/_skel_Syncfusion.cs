namespace Syncfusion
{
    public class SharedBaseAssembly { }
}
