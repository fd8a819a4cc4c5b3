using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.Reflection;

/// <summary>
/// Loads addins matching the required pattern from within a specified directory.
/// Addins will also be checked to see if they are assignable to a given type.
/// </summary>
/// <typeparam name="T">The desired type required from the addins to load.</typeparam>
public class AddinLoader<T>
{
    private readonly bool _throwOnInvalidDirectory;
    private readonly IFileSystem _fileSystem;
    private readonly ObjectLoaderProvider _objectLoaderProvider;

    /// <summary>
    /// Initialises an instance of the AddinLoader.
    /// </summary>
    /// <param name="fileSystem">The file system to be used.</param>
    /// <param name="objectLoaderProvider">The object loader provider to be used.</param>
    /// <param name="directory">The directory from which addins will load.</param>
    /// <param name="throwOnInvalidDirectory">If true, will throw an exception on attempt to load assemblies from an invalid path.</param>
    /// <param name="assemblyPattern">The pattern that will be used to determine what files in the directory are candidates to be loaded.</param>
    public AddinLoader(IFileSystem fileSystem, ObjectLoaderProvider objectLoaderProvider, string directory, bool throwOnInvalidDirectory, string assemblyPattern)
    {
        AssemblyDirectory = directory;
        AddinPattern = assemblyPattern;
        _throwOnInvalidDirectory = throwOnInvalidDirectory;
        _fileSystem = fileSystem;
        _objectLoaderProvider = objectLoaderProvider;
    }

    /// <summary>
    /// The directory that addins will be loaded from.
    /// </summary>
    public string AssemblyDirectory { get; private set; }

    /// <summary>
    /// The file name pattern that will used to resolve candidates to load in the directory.
    /// </summary>
    public string AddinPattern { get; private set; }

    /// <summary>
    /// Event that is triggered when a candidate directory is located.
    /// </summary>
    public event AddinFoundHandler<T> OnAddinFound;

    /// <summary>
    /// Method that initialises the addin loading process.
    /// </summary>
    public void Load()
    {
        // A missing directory ends the load quietly unless the constructor was told to throw; no
        // event is raised in either case.
        if (!_fileSystem.Directory.Exists(AssemblyDirectory))
        {
            if (!_throwOnInvalidDirectory) return;
            throw new DirectoryNotFoundException(string.Format(ReflectionRsrc.ASSEM_LDR_INVALID_PATH, AssemblyDirectory));
        }

        // Each file matching the pattern is loaded into the default context, so it cannot be
        // unloaded. A matching file that is not a loadable assembly throws and stops the remaining
        // files.
        foreach (var fileName in _fileSystem.Directory.GetFiles(AssemblyDirectory, AddinPattern))
        {
            var assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(fileName);
            foreach (var item in assembly.GetExportedTypes())
            {
                // Interfaces and abstract classes are skipped because they cannot be instantiated.
                if (ObjectLoaderProvider.IsAssignable<T>(item) && !item.IsInterface && !item.IsAbstract)
                {
                    // Instances are created only while a handler is subscribed, so with no
                    // subscriber the types are scanned but nothing is constructed.
                    if (OnAddinFound != null)
                    {
                        // CreateInstance by full name needs a public parameterless constructor on
                        // the type.
                        var args = new AddinLoaderEventArgs<T>(fileName, item.FullName, (T) assembly.CreateInstance(item.FullName!));
                        OnAddinFound(this, args);
                    }
                }
            }
        }
    }
}
