namespace Syncfusion.Linq
{
    public class QueryableExtensions { }
}
