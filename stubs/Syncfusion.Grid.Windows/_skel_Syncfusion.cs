namespace Syncfusion
{
    public class GridWindowsAssembly { }
}
