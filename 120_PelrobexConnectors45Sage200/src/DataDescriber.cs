/*
 * Dumps a Sage metadata object's name and one line per field descriptor to both the console and a
 * text file in the debug folder.
 */
using System.IO;
using Sage.ObjectStore;
using Sage.ObjectStore.Builder;
using Pelrobex.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    class DataDescriber
    {
        internal static void GenerateFieldDescriptorInfo(Sage.ObjectStore.MetaData metadata, bool append)
        {
            const string OUTPUT_FILE = "Sage200Desc.txt";

            // With append false, each call overwrites the file, so callers describing several
            // types pass true after the first.
            using (StreamWriter writer = new StreamWriter(Path.Combine(ConfigurationUtil.DebugPath(), OUTPUT_FILE), append))
            {
                string objTypeInfo = ((Sage.Common.Collections.NamedObject)metadata).Name;
                System.Console.WriteLine(objTypeInfo);
                writer.WriteLine(objTypeInfo);

                foreach (FieldDescriptor feildDesc in metadata.FieldDescriptors)
                {
                    // Each field line reads "Name - FriendlyName - True" or "- False", the last
                    // part being IsObject.
                    string fieldInfo = ((Sage.Common.Collections.NamedObject)feildDesc).Name
                        + " - " + feildDesc.FriendlyName
                        + " - " + feildDesc.IsObject.ToString();
                    System.Console.WriteLine(fieldInfo);
                    writer.WriteLine(fieldInfo);
                }
            }
        }
    }
}
