using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    /// <summary>
    /// Base for creators that load a job template embedded in the concrete class's assembly, point
    /// it at shared folders and save it.
    /// </summary>
    abstract class SampleJobCreator
    {
        protected const string INPUT_DATA = "InputData";
        protected const string OUTPUT_DATA = "OutputData";
        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly IConfigurationProvider _configurationProvider;

        public abstract Task CreateSampleDefinition();

        public SampleJobCreator(JobDefinitionLoader jobDefinitionLoader)
        {
            _jobDefinitionLoader = jobDefinitionLoader;
        }

        public SampleJobCreator(JobDefinitionLoader jobDefinitionLoader, IConfigurationProvider configurationProvider) : this(jobDefinitionLoader)
        {
            _configurationProvider = configurationProvider;
        }

        /// <summary>
        /// Gets the directory INTEGRATION.DAT is stored - one up is the general installation directory.
        /// </summary>
        protected string SharedDataDirectory
        {
            get
            {
                // The trailing backslash is removed first because GetParent on "C:\App\Config\"
                // returns "C:\App\Config", not "C:\App".
                string configDirectory = _configurationProvider?.ConfigDirectory ?? ConfigurationUtil.ConfigDirectory();
                if (configDirectory.EndsWith("\\"))
                    configDirectory = configDirectory.Substring(0, configDirectory.Length - 1);
                return Directory.GetParent(configDirectory).ToString();
            }
        }

        /// <summary>
        /// Repeated calls reuse an existing folder, so every sample shares one InputData folder
        /// beside the config directory.
        /// </summary>
        protected string  CreateInputDataDirectory()
        {
            string inputPath = Path.Combine(SharedDataDirectory, INPUT_DATA);
            if (Directory.Exists(inputPath) == false)
            {
                Directory.CreateDirectory(inputPath);
            }
            return inputPath;
        }

        /// <summary>
        /// A folder below the shared InputData folder, created with its parents when missing.
        /// </summary>
        protected string CreateInputDataSubDirectory(string[] subDirectories)
        {
            string path = Path.Combine(CreateInputDataDirectory(), Path.Combine(subDirectories));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Same rule as the input folder: created once, then reused as the shared OutputData
        /// folder.
        /// </summary>
        protected string CreateOutputDataDirectory()
        {
            string outputPath = Path.Combine(SharedDataDirectory, OUTPUT_DATA);
            if (Directory.Exists(outputPath) == false)
            {
                Directory.CreateDirectory(outputPath);
            }
            return outputPath;
        }

        /// <summary>
        /// Writes an embedded file to a directory.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="path"></param>
        protected void SaveResourceToDirectory(string resourceName, string path)
        {
            // The lookup uses the runtime type's assembly, so each subclass finds resources
            // shipped beside it.
            Stream inputFile = ResourceHelper.GetEmbeddedResource(resourceName, this.GetType().Assembly);
            // The file keeps the resource name, and File.Create overwrites an earlier copy of the
            // same name.
            path = Path.Combine(path, resourceName);

            using (var fileStream = File.Create(path, (int) inputFile.Length))
            {
                byte[] bytesInStream = new byte[inputFile.Length];
                inputFile.Read(bytesInStream, 0, bytesInStream.Length);
                fileStream.Write(bytesInStream, 0, bytesInStream.Length);
            }
        }

        /// <summary>
        /// Quotes a value as a script string literal, doubling any embedded quotes.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected static string ScriptLiteral(string value)
        {
            // Example: a"b becomes "a""b", with the whole value wrapped in quotes.
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// takes a resource name and converts it to a job definition
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        protected JobDefinition GetJobDefinitionResource(string resourceName)
        {
            // Templates are read as UTF-8 and parsed as one document; malformed XML throws from
            // LoadXml.
            StreamReader sr = new StreamReader(ResourceHelper.GetEmbeddedResource(resourceName, this.GetType().Assembly), Encoding.UTF8);
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(sr.ReadToEnd());
            return JobDefinition.CreateDefintion(xDoc);
        }


        /// <summary>
        /// saves the job definition in the database
        /// </summary>
        /// <param name="jobDef"></param>
        protected async Task SaveDefinition(JobDefinition jobDef)
        {
            // The second argument is always passed as null from here.
            await _jobDefinitionLoader.SaveDefinition(jobDef, null);
        }


    }
}
