using System;
using System.Data;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.JobDefinition;

namespace ConfFileUpdater
{
  class Program
  {
    static void Main(string[] args)
    {
      Console.WriteLine("Enter Job Id: ");
      string jobId = Console.ReadLine().Trim();
      try
      {
        // An empty or blank id skips the lookup and prints nothing.
        if (!string.IsNullOrEmpty(jobId))
        {
          // Single quotes in the id are doubled so that an apostrophe stays inside the SQL string
          // literal.
          using (DataTable dt = new PelrobexDataUtils().RetrieveTable(GlobalResources.SESSION_TABLE_JOBTABLE + " where " + GlobalResources.SESSION_TABLE_JOBTABLE_JOBID + "='" + jobId.Replace("'", "''") + "'"))
          {
            if (dt.Rows.Count > 0)
            {
              UpdateConfFile(jobId);
            }
            else
            {
              Console.WriteLine(string.Format("Job [{0}] is not valid.", jobId));
            }
          }
        }
      }
      catch (Exception e)
      {
        Console.WriteLine("Error - " + e.Message);
      }

      // This waits for a key so the console stays open to show the result.
      Console.ReadLine();
    } // end main

    private static void UpdateConfFile(string jobId)
    {
      JobDefinition def = JobDefinitionLoader.OpenJobDefinition(jobId);
      // The definition is only changed and saved when the id it carries matches the entered id.
      // Otherwise nothing is written.
      if( jobId == def.JobId)
      {
        // Loop through all transforms
        foreach (TransformDefinition transform in def)
        {
          transform.SetAttribute(GlobalResources.XML_GENERIC_HASHCODE_ID, transform.GetHashCode().ToString());
          // Loop through all transform records
          foreach (TransformRecordDefinition record in transform)
          {
            record.SetAttribute(GlobalResources.XML_GENERIC_HASHCODE_ID, record.GetHashCode().ToString());
            // Loop through all transform fields
            foreach (TransformRecordField field in record)
            {
              field.SetAttribute(GlobalResources.XML_GENERIC_HASHCODE_ID, field.GetHashCode());
            }
          }
        }

        // The definition is saved once, after every transform, record and field has been stamped.
        JobDefinitionLoader.SaveDefinition(def);

        Console.WriteLine(string.Format("Job [{0}] successfully updated.", jobId));
      }
      else
      {
        Console.WriteLine(string.Format("Mismatch between Config File Job Id [{0}] and DB Job Id [{1}]. Rectify then re-run. Program will exit.", jobId, def.JobId));
      }
    }// end method
  }
}
