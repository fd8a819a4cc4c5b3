using System;
using System.IO;
using Sage.ObjectStore;
using Sage.Common.Collections;
using Sage.Common.Collections.Generic;
using Sage.ObjectStore.Builder;
using Pelrobex.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Tool class allowing you to dump field information for a specific datatype from Sage200.
    /// </summary>
    class DataDescriber
    {
        private const string OUTPUT_FILE = "Sage200Desc.txt";


        /// <summary>
        /// Use this method to get a list of field names, friendly names and whether the type is an object from the Sage data store.
        /// </summary>
        /// <param name="metadata">You must pass in the MetaData datatype here as an instance of this class</param>
        internal static void GenerateFieldDescriptorInfo(MetaData metadata, bool append)
        {
            string line;
            // The file lives in the debug folder under a fixed name, so every call writes to the
            // same file.
            string output = Path.Combine(ConfigurationUtil.DebugPath(), OUTPUT_FILE);

            // With append false the file is overwritten on each call; with append true, successive
            // types accumulate in one file.
            using (StreamWriter sw = new StreamWriter(output, append))
            {
                line = metadata.Name;
                Console.WriteLine(line);
                sw.WriteLine(line);
                // The cast fails at runtime if FieldDescriptors is not an ArrayHashtable of
                // FieldDescriptor.
                foreach (FieldDescriptor fd in (ArrayHashtable<FieldDescriptor>)metadata.FieldDescriptors)
                {
                    // Each line has the form "Name - FriendlyName - IsObject", where IsObject
                    // prints as True or False.
                    line = fd.Name + " - " + fd.FriendlyName + " - " + fd.IsObject;
                    Console.WriteLine(line);
                    sw.WriteLine(line);
                }
            }
        }
    }
}
