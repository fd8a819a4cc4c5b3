namespace Pelrobex.Utils.Messaging.RabbitMQ;


[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class MessagingRsrc
{
    private static global::System.Resources.ResourceManager? resourceMan;

    private static global::System.Globalization.CultureInfo? resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal MessagingRsrc()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                global::System.Resources.ResourceManager temp = new("Pelrobex.Utils.Messaging.RabbitMQ.MessagingRsrc", typeof(MessagingRsrc).Assembly);
                resourceMan = temp;
            }

            return resourceMan!;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture!;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static string BROKER_PASSWORD_NOT_PROTECTED => ResourceManager.GetString("BROKER_PASSWORD_NOT_PROTECTED", resourceCulture)!;

    internal static string BROKER_SETTING_INVALID => ResourceManager.GetString("BROKER_SETTING_INVALID", resourceCulture)!;

    internal static string BROKER_SETTING_MISSING => ResourceManager.GetString("BROKER_SETTING_MISSING", resourceCulture)!;

    internal static string BROKER_UNREACHABLE => ResourceManager.GetString("BROKER_UNREACHABLE", resourceCulture)!;

    internal static string CONSUME_ERROR => ResourceManager.GetString("CONSUME_ERROR", resourceCulture)!;

    internal static string DECLARE_ERROR => ResourceManager.GetString("DECLARE_ERROR", resourceCulture)!;

    internal static string DESERIALIZE_ERROR => ResourceManager.GetString("DESERIALIZE_ERROR", resourceCulture)!;

    internal static string MESSAGE_ALREADY_SETTLED => ResourceManager.GetString("MESSAGE_ALREADY_SETTLED", resourceCulture)!;

    internal static string PUBLISH_ERROR => ResourceManager.GetString("PUBLISH_ERROR", resourceCulture)!;
}
