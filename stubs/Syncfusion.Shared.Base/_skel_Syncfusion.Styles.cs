namespace Syncfusion.Styles
{
    public class StyleInfoBase { }
    public class StyleInfoStore { }
    public class StyleInfoProperty { }
    public class StyleInfoIdentityBase { }
    public class StyleInfoBaseConverter : System.ComponentModel.ExpandableObjectConverter { }
    public class StaticData { }
    public class StaticDataField { }
    public class ValueConvert { }
    public enum StyleModifyType { Override, ApplyNew }
    public enum SerializeXmlBehavior { Default, Skip }
}
