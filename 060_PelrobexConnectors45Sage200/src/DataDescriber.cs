/*
 * Writes a description of Sage object store metadata to both the console and a debug text file:
 * the metadata name first, then one line per field descriptor with its name, friendly name and
 * IsObject flag.
 */
using System;
using System.IO;
using Sage.Common.Collections;
using Sage.ObjectStore;
using Sage.ObjectStore.Builder;
using ConfigurationUtil = Pelrobex.Utils.ConfigurationUtil;

namespace Pelrobex.Connectors45.Sage200
{
    internal class DataDescriber
    {
        #region Constants

        /// <summary>
        /// Combined with ConfigurationUtil.DebugPath(); the append argument chooses between adding
        /// to this file and overwriting it.
        /// </summary>
        private const string OUTPUT_FILE = @"Sage200Desc.txt";
        #endregion Constants

        #region Features


        /// <summary>
        /// generate a list of fields for the specified metadata, 
        /// output to a file
        /// </summary>
        internal static void GenerateFieldDescriptorInfo(MetaData metadata, bool append)
        {
            using (StreamWriter w = new StreamWriter(Path.Combine(ConfigurationUtil.DebugPath(), OUTPUT_FILE), append))
            {
                var name = metadata.Name;
                Console.WriteLine(name);
                w.WriteLine(name);
                foreach (FieldDescriptor fd in metadata.FieldDescriptors)
                {
                    string desc = fd.Name + " - " + fd.FriendlyName + " - "+ fd.IsObject.ToString();
                    Console.WriteLine(desc);
                    w.WriteLine(desc);
                }
            }
        }
         
        #endregion Features
    }

}
