/*
 * Lists the distinct names of project costing analysis fields in sorted order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.Accounting.Setup;
using Sage.Accounting.Common;
using Sage.Accounting.SystemManager;
using Sage.Accounting;
using Sage.Accounting.Financials;
using Sage.ObjectStore;
using Sage.Accounting.ProjectCosting;

namespace Pelrobex.Connectors45.Sage200
{
    internal class ProjectAnalysisCodeHelper
    {
         /// <summary>
         /// Walks a fresh collection from the project costing factory, skips names already added,
         /// and sorts the result with the default string comparer. Returns an empty list when no
         /// fields exist.
         /// </summary>
         public static List<string> AnalysisFieldsInUse()
        {
            List<string> analysisFields = new List<string>();

            // Get only the analysis codes that is used for PC
            PCAnalysisFieldsFactory factory = PCAnalysisFieldsFactory.Factory;
            IPCAnalysisFieldCollection pcAnalysisFields = factory.CreateNew();
            foreach (PCAnalysisField field in pcAnalysisFields)
            {
                string name = field.Name;

                if (!analysisFields.Contains(name))
                {
                    analysisFields.Add(name);
                }
            }
     
            analysisFields.Sort();
            return analysisFields;
        }
    }
}
