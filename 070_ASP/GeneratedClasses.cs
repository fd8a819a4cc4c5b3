// What ASP.NET generates beside precompiled pages and the precompiled classes name: the application class (from
// Global.asax) and the profile class. Both are named, in the global and in the ASP namespace, by the generated code.
namespace ASP
{
    public class global_asax : Pelrobex.IManWebUI.Global { }

    public class ProfileCommon : System.Web.Profile.ProfileBase { }
}

public class global_asax : Pelrobex.IManWebUI.Global { }

public class ProfileCommon : System.Web.Profile.ProfileBase { }
