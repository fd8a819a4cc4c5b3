using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Basic.Reference.Assemblies;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Scripting.Roslyn;

public class CodeEmitter
{
    /// <summary>
    /// Compiles source to a library file at filePath; throws RoslynCompilationException when
    /// emitting throws or compilation reports errors.
    /// </summary>
    public static void EmitCodeToDll(IFileSystem fileSystem,
                                     string      code,
                                     string      filePath,
                                     Type[]      assemblyReferences, 
                                     AssemblyMetaDataModel? metaData = null,
                                     bool        emitPdb             = false)
    {
        if (metaData != null)
        {
            var versionInfo = CreateVersionInfo(metaData);
            // Attributes go just before the first "namespace " so using directives at the top stay
            // first; a file starting with namespace, or having none, gets them prepended.
            var namespaceIndex = code.IndexOf("namespace ");
            if (namespaceIndex > 0)
            {
                code = code.Insert(namespaceIndex, versionInfo);
            }
            else
            {
                code = versionInfo + code;
            }
        }

        // The assembly name comes from the file name, so "out/Tools.dll" produces an assembly
        // named "Tools".
        var assemblyName         = fileSystem.Path.GetFileNameWithoutExtension(filePath);
        var syntaxTree           = CSharpSyntaxTree.ParseText(code, path: filePath, encoding: Encoding.UTF8);
        // Starts from the shared standard set; Union returns a new sequence, so the static
        // list itself is not changed.
        var compilationReferences = _standardReferences;
        if (assemblyReferences != null)
        {
            // Only types whose assembly-qualified name starts with "Pelrobex" add references here;
            // other types are dropped.
            compilationReferences = compilationReferences.Union(assemblyReferences
                                                               ?.Where(i => i != null && i.AssemblyQualifiedName.StartsWith("Pelrobex"))
                                                               .Select(type => MetadataReference.CreateFromFile(type.Assembly.Location)))
                                                         .ToList();
        }
        var compilation = CSharpCompilation.Create(assemblyName,
                                                   new[] { syntaxTree },
                                                   compilationReferences,
                                                   new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));

        EmitResult? result = null;

        try
        {
            // Builds the version resource from the assembly attributes, so the title and version
            // inserted above show up in the file's properties.
            using var win32Resources = compilation.CreateDefaultWin32Resources(true, false, null, null);
            // FileMode.Create truncates an existing file, so a failed compile still leaves that
            // file overwritten.
            using var stream        = fileSystem.FileStream.New(filePath, FileMode.Create);
            if (emitPdb)
            {
                var emitOptions = new EmitOptions(false, DebugInformationFormat.Embedded);
                result = compilation.Emit(peStream: stream, win32Resources: win32Resources, options: emitOptions);
            }
            else
            {
                result = compilation.Emit(peStream: stream, win32Resources: win32Resources);
            }
        }
        catch (Exception e)
        {
            // Only the message of the caught exception is kept in the new exception.
            throw new RoslynCompilationException(string.Format(RoslynRsrc.COMPILATION_ERR, Environment.NewLine, e.Message));
        }

        // All diagnostics are listed, warnings included, unlike EmitCodeToBytes which lists errors
        // only.
        if (!result.Success)
        {
            var errString = string.Join(Environment.NewLine, result.Diagnostics.Select(diag => diag.ToString()).ToArray());
            throw new RoslynCompilationException(string.Format(RoslynRsrc.COMPILATION_ERR, Environment.NewLine, errString));
        }
    }

    /// <summary>
    /// Compiles source to an in-memory library and returns its bytes; no version attributes or
    /// Win32 resources are added.
    /// </summary>
    public static byte[] EmitCodeToBytes(string code,
                                         Type[] assemblyReferences,
                                         string assemblyName = "DynamicAssembly",
                                         bool   emitPdb      = false, 
                                         string? sourcePath = null)
    {
        // Parse the C# code into a syntax tree
        var syntaxTree = CSharpSyntaxTree.ParseText(code, path: sourcePath ?? string.Empty, encoding: Encoding.UTF8);

        // Define compilation references
        var compilationReferences = _standardReferences;
        if (assemblyReferences != null)
        {
            // Distinct removes repeats of the same reference object; Union then removes references
            // already in the standard set.
            compilationReferences = compilationReferences.Union(
                                                                assemblyReferences
                                                               ?.Where(i => i != null)
                                                               .Select(type => MetadataReference.CreateFromFile(type.Assembly.Location))
                                                               .Distinct())
                                                         .ToList();
        }

        // Create the in-memory assembly
        var compilation = CSharpCompilation.Create(assemblyName,
                                                   new[] { syntaxTree },
                                                   compilationReferences,
                                                   new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));

        // Emit the assembly into a MemoryStream
        using var ms = new MemoryStream();

        EmitResult result;
        if (emitPdb == false)
        {
            result = compilation.Emit(ms);
        }
        else
        {
            var emitOptions = new EmitOptions(false, DebugInformationFormat.Embedded);
            result = compilation.Emit(peStream: ms, options: emitOptions);
        }

        if (!result.Success)
        {
            var errString = string.Join(Environment.NewLine, result.Diagnostics
                                       .Where(d => d.Severity == DiagnosticSeverity.Error)
                                       .Select(diag => diag.ToString()).ToArray());
            throw new RoslynCompilationException(string.Format(RoslynRsrc.COMPILATION_ERR, Environment.NewLine, errString));
        }

        // Bytes are read only after a successful emit; a failed one throws before this point.
        return ms.ToArray();
    }

    /// <summary>
    /// Version is written via ToString, so a null Version gives empty attribute strings.
    /// </summary>
    private static string CreateVersionInfo(AssemblyMetaDataModel metaData)
    {
        var sb = new StringBuilder();
        sb.AppendLine("[assembly: System.Reflection.AssemblyTitle(\"" + metaData.Title + "\")]");
        sb.AppendLine($"[assembly: System.Reflection.AssemblyVersion(\"{metaData.Version}\")]");
        sb.AppendLine($"[assembly: System.Reflection.AssemblyFileVersion(\"{metaData.Version}\")]");
        sb.AppendLine("[assembly: System.Reflection.AssemblyProduct(\"" + metaData.Product + "\")]");
        sb.AppendLine($"[assembly: System.Reflection.AssemblyInformationalVersion(\"{metaData.Version}\")]");
        return sb.ToString();
    }

    /// <summary>
    /// Shared by both emit methods; the compiled code sees only these references plus the passed
    /// ones. On .NET the passed assemblies are built for the running framework, so the code is
    /// compiled against its assemblies (the trusted platform assemblies of its folder); on .NET
    /// Framework against the netstandard 2.0 facades.
    /// </summary>
#if NET
    private static IEnumerable<MetadataReference> _standardReferences = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
        .Where(path => Path.GetDirectoryName(path) == Path.GetDirectoryName(typeof(object).Assembly.Location))
        .Select(path => (MetadataReference)MetadataReference.CreateFromFile(path)).ToList();
#else
    private static IEnumerable<MetadataReference> _standardReferences = new List<MetadataReference>
                                                                        {
                                                                            NetStandard20.References.netstandard,
                                                                            NetStandard20.References.System,
                                                                            NetStandard20.References.SystemCollections,
                                                                            NetStandard20.References.SystemLinq,
                                                                            NetStandard20.References.SystemIO,
                                                                            NetStandard20.References.SystemIOFileSystem
                                                                        };
#endif

}
