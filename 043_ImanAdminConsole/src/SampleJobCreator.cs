using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Reflection;

using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.iMan.Entities;

using ImanAdminConsole.Properties;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a sample JobDefinition and related Data objects.
    /// </summary>
    internal abstract class SampleJobCreator
    {
        protected const String INPUT_DATA = "InputData";
        protected const String OUTPUT_DATA = "OutputData";
        /// <summary>
        /// Creates a Job Definition based on a sample XML definition in the Resource Assembly
        /// </summary>
        public abstract void CreateSampleDefinition();

        /// <summary>
        /// Gets the Root Directory of the Shared Data
        /// The configuration directory is one level inside of the shared data.
        /// </summary>
        protected String SharedDataDirectory
        {
            get
            {
                String configDir = ConfigurationUtil.ConfigDirectory();
                // A trailing backslash is trimmed first, since Directory.GetParent on
                // "C:\Data\Config\" would return "C:\Data\Config" rather than "C:\Data". An empty
                // config directory string would throw here.
                configDir = (configDir[configDir.Length - 1] == '\\') ? configDir.Substring(0, configDir.Length - 1) : configDir;
                // The shared data root is the parent of the configuration directory, e.g.
                // "C:\Data\Config" gives "C:\Data".
                return Directory.GetParent(configDir).ToString();
            }
        }
        /// <summary>
        /// Creates the input data directory
        /// </summary>
        /// <returns></returns>
        protected String CreateInputDataDirectory()
        {
            // Creating the directory is idempotent, so every job creator can call this without
            // checking whether another one already did.
            String inputDir = Path.Combine(SharedDataDirectory, INPUT_DATA);
            if (!Directory.Exists(inputDir))
            {
                Directory.CreateDirectory(inputDir);
            }
            return inputDir;
        }
        /// <summary>
        /// Creates the output data directory
        /// </summary>
        /// <returns></returns>
        protected String CreateOutputDataDirectory()
        {
            // Like the input folder, this is created only when missing, so repeated calls across
            // job creators are harmless.
            String outputDir = Path.Combine(SharedDataDirectory, OUTPUT_DATA);
            if(!Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }
            return outputDir;
        }
        /// <summary>
        /// Saves an embedded resource as a file in the given directory.
        /// </summary>
        /// <param name="resourceName">file(Resource) Name to extract</param>
        /// <param name="path">The directory to save file to</param>
        protected void SaveResourceToDirectory(String resourceName, String path)
        {
            // The resource is looked up in the assembly of the concrete subclass, so the sample
            // files must be embedded in that assembly.
            Stream res = ResourceHelper.GetEmbeddedResource(resourceName, this.GetType().Assembly);
            // The resource name doubles as the file name, so an existing file of the same name in
            // the directory is overwritten by File.Create.
            path = Path.Combine(path, resourceName);
            using (FileStream fileStr = File.Create(path, (int)res.Length))
            {
                Byte[] bytes = new Byte[res.Length];
                // A single Read call is relied on to fill the whole buffer; the buffer is sized
                // from the stream length, which is also cast to int.
                res.Read(bytes, 0, (int)bytes.Length);
                fileStr.Write(bytes, 0, bytes.Length);
            }
        }
        /// <summary>
        /// Returns a Job Definition from an Embedded Resource name
        /// </summary>
        /// <param name="resourceName"></param>
        protected JobDefinition GetJobDefinitionResource(String resourceName)
        {

            Stream resStream = ResourceHelper.GetEmbeddedResource(resourceName, this.GetType().Assembly);
            // Resources are read as UTF-8 text and parsed as a whole document before the
            // definition is built.
            StreamReader strReader = new StreamReader(resStream, Encoding.UTF8);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strReader.ReadToEnd());
            return JobDefinition.CreateDefintion(xmlDoc);
        }
        /// <summary>
        /// Saves the definition.
        /// </summary>
        protected void SaveDefinition(JobDefinition jobDef)
        {
            // Persistence is delegated entirely to JobDefinitionLoader; subclasses call this only
            // after all directory properties are set.
            JobDefinitionLoader.SaveDefinition(jobDef);
        }
    }
}
