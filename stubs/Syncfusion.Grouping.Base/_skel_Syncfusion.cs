namespace Syncfusion
{
    public class GroupingBaseAssembly { }
}
