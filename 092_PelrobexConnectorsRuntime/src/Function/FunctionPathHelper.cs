/*
 * Finds and names the numbered connector stub DLLs ("ConnectorStub_<n>.dll") in the top level of a
 * directory. A private scan pulls the highest number from those file names, optionally counting
 * only files whose file version equals CONNECTOR_VERSION. GetCurrentFile uses the version-filtered
 * scan to locate the stub to load. GenerateNewFilePath uses the unfiltered scan to choose an
 * unused name for a new stub. GetAllConnectorStubs lists the full paths of version-matching stubs
 * so that others can be deleted.
 */
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using System;
using System.Linq;

namespace Pelrobex.Connectors.Runtime.Function
{
  internal class FunctionPathHelper
  {
    public const string CONNECTOR_VERSION = "5.0.0.0";
    /// <summary>
    /// Stamped into emitted stub assemblies; it matches the file-version string that the scans
    /// below compare against.
    /// </summary>
    public static Version FunctionStubAssemblyVersion { get; } = new Version(CONNECTOR_VERSION);
    private const string CONNECTER_FILE_STUB = "ConnectorStub_";
    private const string CONNECTOR_FUN_ASSEM_PATTERN = "ConnectorStub_*.dll";
    private readonly IFileSystem _fileSystem;

    public FunctionPathHelper(IFileSystem fileSystem)
    {
      _fileSystem = fileSystem;
    }

    /// <summary>
    /// Get the latest Function assembly, it should always have one, in v6/v7, but lets be safe!.
    /// </summary>
    public string GetCurrentFile(string path)
    {
      // When no stub passes the version filter, the scan still returns iteration 1, so this yields
      // "<path>\ConnectorStub_1.dll" whether or not that file exists.
      return _fileSystem.Path.Combine(path, GetLatestFile(path, true).ToString());
    }

    public string[] GetAllConnectorStubs(string path)
    {
      FileNameModel nameModel = new FileNameModel();
      return _fileSystem.DirectoryInfo.New(path)
                                      .GetFiles(CONNECTOR_FUN_ASSEM_PATTERN, System.IO.SearchOption.TopDirectoryOnly)
                                      .Where(info => FileUtil.FileVersion(info.FullName) == CONNECTOR_VERSION)
                                      .Select(f => f.FullName)
                                      .ToArray();
    }

    public string GenerateNewFilePath(string path)
    {
      // The scan ignores file versions, so any stub on disk raises the starting number. For
      // example, with ConnectorStub_7.dll present, the first candidate is 7, which exists, and the
      // next pass returns ConnectorStub_8.dll.
      FileNameModel nameModel = GetLatestFile(path, false);

      // At most three names are tried, from the latest number through latest+2; if all three
      // exist, generation fails.
      for (int num = 0; num < 3; num++)
      {
        string fileName = _fileSystem.Path.Combine(path, nameModel.ToString());
        if (!_fileSystem.File.Exists(fileName))
          return fileName;

        //try next version....
        nameModel.FileIteration++;
      }

      throw new ConnectorFunctionException(ConnectorRuntimeRsrc.STUB_GENERATION_ERROR);
    }

    ///<Remarks>There is a race condition here if many threads are seeding the resource at the same time. There
    ///may be a better solution in Assembly Versioning, <see cref="https://stackoverflow.com/questions/7772766/attempt-to-overwrite-file-by-a-new-file-results-in-file-still-in-use-error"/>
    ///but this will have to do for now
    ///</Remarks>
    private FileNameModel GetLatestFile(string path, bool withFileVersion)
    {
      FileNameModel fileNameModel = new FileNameModel();
      System.Collections.Generic.IEnumerable<IFileInfo> connectorStubFiles;
      if(!withFileVersion)
      {
        connectorStubFiles = _fileSystem.DirectoryInfo.New(path).GetFiles(CONNECTOR_FUN_ASSEM_PATTERN, System.IO.SearchOption.TopDirectoryOnly);
      } else
        connectorStubFiles = _fileSystem.DirectoryInfo.New(path)
           .GetFiles(CONNECTOR_FUN_ASSEM_PATTERN, System.IO.SearchOption.TopDirectoryOnly)
           .Where(info => FileUtil.FileVersion(info.FullName) == CONNECTOR_VERSION);

      foreach (IFileInfo fileInfo in connectorStubFiles)
      {
        int result;
        // The text after the "ConnectorStub_" prefix is parsed. A non-numeric suffix leaves result
        // at 0, so it never raises the maximum. For example, ConnectorStub_3 and ConnectorStub_12
        // give 12.
        int.TryParse(_fileSystem.Path.GetFileNameWithoutExtension(fileInfo.Name).Substring(CONNECTER_FILE_STUB.Length), out result);
        if (result > fileNameModel.FileIteration)
          fileNameModel.FileIteration = result;
      }

      return fileNameModel;
    }

    private class FileNameModel
    {
      public int FileIteration { get; set; } = 1;

      public override string ToString()
      {
        return CONNECTER_FILE_STUB + FileIteration + ".dll";
      }
    }
  }
}
