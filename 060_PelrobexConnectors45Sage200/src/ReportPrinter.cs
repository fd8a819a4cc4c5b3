/*
 * Declares a public class with only an empty parameterless constructor; it holds no state and does
 * no work.
 */
using Pelrobex.JobDefinition.Data;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils;
using Sage.Reporting.Engine.Integration;
using Sage.Reporting.Model;


namespace Pelrobex.Connectors45.Sage200
{
	public class ReportPrinter
	{
        
        public ReportPrinter()
		{
			// do nothing
		}
    
    }

}
