/*
 * Builds the sample consolidated printing job. It copies S200SOPConsolidatedPrinting.xlsx into
 * InputData and points the Read transform there. It then sets the ExportFile field of the
 * SOPDespatchReceiptAdjustment map in the PreInvoiceMap transform to an expression that names one
 * PDF in OutputData, and saves the definition.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Transforms;
using Pelrobex.JobDefinition.Attributes;
using Pelrobex.JobDefinition.iMan.Entities;

using Pelrobex.Utils;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates the SampleSage200SOPInvoiceImport
    /// </summary>
    internal class SampleSage200SOPInvoiceImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMS200CONSPRNT.xml";
        private const String INPUT_FILE = "S200SOPConsolidatedPrinting.xlsx";
        private const String READ_TRANSFORM = "Read";
        private const String PRE_INV_TFM = "PreInvoiceMap";

        public override void CreateSampleDefinition()
        {
            String inputDir = CreateInputDataDirectory();
            String exportDir = CreateOutputDataDirectory();
            // Save The Input File
            SaveResourceToDirectory(INPUT_FILE, inputDir);
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(READ_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputDir);
            
            // This builds an expression, not a path: for "C:\Data\OutputData" it gives
            // "C:\Data\OutputData\" & %ConsolidationID & ".pdf", one PDF per consolidation id.
            String filesetName = string.Format("\"{0}{1}\" & %ConsolidationID & \".pdf\"", exportDir.TrimEnd(System.IO.Path.DirectorySeparatorChar), System.IO.Path.DirectorySeparatorChar);
            // TrimEnd followed by one separator keeps the path from doubling it: "C:\Out\" and
            // "C:\Out" both give "C:\Out\". The expression is stored as text in the field's value
            // attribute, so the quotes and the & operators are part of the stored value.
            jobDef.TransformDefinition(PRE_INV_TFM)["SOPDespatchReceiptAdjustment"].FieldByName("ExportFile").SetAttribute("value", filesetName);
            
            SaveDefinition(jobDef);
        }
    }
}
