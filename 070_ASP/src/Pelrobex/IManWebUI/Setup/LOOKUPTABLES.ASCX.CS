using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Pelrobex.IManWebUI.Setup
{
    public partial class LookupTables : System.Web.UI.UserControl
    {
    }
}

namespace ASP
{
    public partial class setup_lookuptables_ascx : Pelrobex.IManWebUI.Setup.LookupTables
    {
        private const int LastFieldNumber = 20;

        private void __BuildControl__control218(ParameterCollection parameters)
        {
            parameters.Add(__BuildControl__control219());
            parameters.Add(__BuildControl__control220());
            parameters.Add(__BuildControl__control221());
            parameters.Add(__BuildControl__control222());
            parameters.Add(__BuildControl__control223());
            parameters.Add(__BuildControl__control224());
            parameters.Add(__BuildControl__control225());
            parameters.Add(__BuildControl__control226());
            parameters.Add(__BuildControl__control227());
            parameters.Add(__BuildControl__control228());
            parameters.Add(__BuildControl__control229());
            parameters.Add(__BuildControl__control230());
            parameters.Add(__BuildControl__control231());
            parameters.Add(__BuildControl__control232());
            parameters.Add(__BuildControl__control233());
            parameters.Add(__BuildControl__control234());
            parameters.Add(__BuildControl__control235());
            parameters.Add(__BuildControl__control236());
            parameters.Add(__BuildControl__control237());
            parameters.Add(__BuildControl__control238());
            parameters.Add(__BuildControl__control239());
            parameters.Add(__BuildControl__control240());
            parameters.Add(__BuildControl__control241());
            parameters.Add(__BuildControl__control242());
            parameters.Add(__BuildControl__control243());
            parameters.Add(__BuildControl__control244());
            parameters.Add(__BuildControl__control245());
            parameters.Add(__BuildControl__control246());
            parameters.Add(__BuildControl__control247());

            parameters.Add(CreateStringParameter("FLD07TYP"));

            // Each field from 8 onwards has a flag, a name, a default and a type.
            for (int field = 8; field <= LastFieldNumber; field++)
            {
                string fieldName = "FLD" + field.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                parameters.Add(CreateBooleanParameter(fieldName));
                parameters.Add(CreateStringParameter(fieldName + "NAME"));
                parameters.Add(CreateStringParameter(fieldName + "DEF"));
                parameters.Add(CreateStringParameter(fieldName + "TYP"));
            }

            parameters.Add(CreateStringParameter("LKUPVALDESC"));
            parameters.Add(CreateBooleanParameter("SHOWKEY"));
        }

        private static Parameter CreateStringParameter(string name)
        {
            Parameter parameter = new Parameter();
            parameter.Name = name;
            parameter.Type = TypeCode.String;
            parameter.ConvertEmptyStringToNull = false;
            return parameter;
        }

        private static Parameter CreateBooleanParameter(string name)
        {
            Parameter parameter = new Parameter();
            parameter.Name = name;
            parameter.Type = TypeCode.Boolean;
            return parameter;
        }
    }
}
