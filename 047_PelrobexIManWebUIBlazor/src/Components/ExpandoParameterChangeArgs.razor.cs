/*
 * Holds changed expando parameters both as a single string and as a list of ExpandoParameter
 * items.
 */
using Pelrobex.IManWebUI.Blazor.Utils;
using Pelrobex.JobDefinition.Model.Extensions;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public class ExpandoParameterChangeArgs
    {
        private string _newExpandoString;

        private List<ExpandoParameter> _newExpando;

        public string ExpandoString { get; set; }

        public List<ExpandoParameter> ExpandoParameters { get; set; }

    }
}
