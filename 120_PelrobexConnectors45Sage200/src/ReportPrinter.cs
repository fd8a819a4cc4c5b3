/*
 * Declares a report printer class that has only an empty parameterless constructor and no other
 * members.
 */
using Sage.Reporting.Engine.Integration;
using Pelrobex.Utils;
using Sage.Common.Collections.Generic;
using Sage.ObjectStore;
using System.Drawing.Printing;
using Sage.Reporting.Model;
using System.Runtime.CompilerServices;

namespace Pelrobex.Connectors45.Sage200 {
    public class ReportPrinter {

        public ReportPrinter() {
        }

    }

}
