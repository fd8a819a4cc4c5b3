/*
 * Dumps an object-store metadata description for inspection: the object's name, then one line per
 * field descriptor giving its name, friendly name and IsObject flag, each echoed to the console
 * and written to a text file under the debug path.
 */
using System;
using System.IO;
using Pelrobex.Utils;
using Sage.ObjectStore;
using Sage.ObjectStore.Builder;

namespace Pelrobex.Connectors.Sage200 {
    internal class DataDescriber {
        private const string OUTPUT_FILE = "Sage200Desc.txt";

        internal static void GenerateFieldDescriptorInfo(MetaData metadata, bool append) {
            // With append false the file is replaced; with true this object's dump is added after
            // earlier ones.
            using (StreamWriter sw = new StreamWriter(Path.Combine(ConfigurationUtil.DebugPath(), DataDescriber.OUTPUT_FILE), append)) {
                string objName = metadata.Name.ToString();
                Console.WriteLine(objName);
                sw.WriteLine(objName);

                foreach (FieldDescriptor field in metadata.FieldDescriptors) {
                    string fieldInfo = field.Name.ToString() + " - " + field.FriendlyName + " - " + field.IsObject.ToString();
                    Console.WriteLine(fieldInfo);
                    sw.WriteLine(fieldInfo);
                }
            }
        }

    }
}
