namespace Syncfusion.Collections
{
    public class ArrayListExt : System.Collections.ArrayList { }
}
