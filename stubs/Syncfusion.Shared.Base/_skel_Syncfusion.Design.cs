namespace Syncfusion.Design
{
    public class ShouldSerializeBasedPersisterType { }
    public class DesignerPersistance { }
}
