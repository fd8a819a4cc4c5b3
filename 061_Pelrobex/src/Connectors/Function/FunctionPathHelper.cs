/*
 * Finds and names numbered stub assembly files in one directory. GetLatestFile scans files
 * matching the stub pattern, parses the number after the prefix and keeps the highest, defaulting
 * to 1. GetCurrentFile builds the path for that number, counting only files whose version matches
 * CONNECTOR_VERSION. GenerateNewFilePath looks for the first unused number starting from it.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.IO;
using System.Linq;

namespace Pelrobex.Connectors.Function
{
    class FunctionPathHelper
    {
        public const string CONNECTOR_VERSION = "5.0.0.0";
        private const string CONNECTER_FILE_STUB = "ConnectorStub_";
        private const string CONNECTOR_FUN_ASSEM_PATTERN = "ConnectorStub_*.dll";

        public static System.Version FunctionStubAssemblyVersion { get; } = new System.Version(CONNECTOR_VERSION);

        private class FileNameModel
        {
            /// <summary>
            /// The default of 1 means an empty directory yields ConnectorStub_1.dll.
            /// </summary>
            public int FileIteration { get; set; } = 1;
            public override string ToString()
            {
                return FunctionPathHelper.CONNECTER_FILE_STUB + this.FileIteration.ToString() + ".dll";
            }
        }
        public static string GetCurrentFile(string path)
        {
            return Path.Combine(path, GetLatestFile(path, true).ToString());
        }
        public static string[] GetAllConnectorStubs(string path)
        {
            // Files carrying any other file version are left out of the result.
            return new DirectoryInfo(path).EnumerateFiles(CONNECTOR_FUN_ASSEM_PATTERN, System.IO.SearchOption.TopDirectoryOnly)
                .Where(info => FileUtil.FileVersion(info.FullName) == CONNECTOR_VERSION)
                .Select(f => f.FullName).ToArray();
        }
        public static string GenerateNewFilePath(string path)
        {
            // Starting at the highest existing number: if ConnectorStub_3.dll exists, this tries
            // 3, then 4, then 5, and throws if all three exist.
            const int MAX = 3;
            var fileModel = GetLatestFile(path);
            for (int i = 0; i < MAX; i++)
            {
                string fileName = Path.Combine(path, fileModel.ToString());
                if (!File.Exists(fileName))
                {
                    return fileName;
                }
                fileModel.FileIteration++;
            }
            throw new ConnectorFunctionException(ConnectorsRsrc.STUB_GENERATION_ERROR);
        }
        private static FileNameModel GetLatestFile(string path, bool withFileVersion = false)
        {
            var fileModel = new FileNameModel();

            // When withFileVersion is true, only stubs whose file version matches
            // CONNECTOR_VERSION count toward the highest number.
            foreach (FileInfo file in (withFileVersion ? 
                new DirectoryInfo(path).EnumerateFiles(CONNECTOR_FUN_ASSEM_PATTERN, System.IO.SearchOption.TopDirectoryOnly)
                    .Where(info => FileUtil.FileVersion(info.FullName) == CONNECTOR_VERSION)
                    : new DirectoryInfo(path).EnumerateFiles(CONNECTOR_FUN_ASSEM_PATTERN, System.IO.SearchOption.TopDirectoryOnly)))
            {
                int iteration;
                // A failed parse leaves iteration at 0, so a name such as ConnectorStub_x.dll
                // never raises the result above the default.
                int.TryParse(Path.GetFileNameWithoutExtension(file.Name).Substring(CONNECTER_FILE_STUB.Length), out iteration);
                if (iteration > fileModel.FileIteration)
                {
                    fileModel.FileIteration = iteration;
                }
            }

            return fileModel;
        }
    }
}
