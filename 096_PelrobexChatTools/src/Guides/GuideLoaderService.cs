using System.IO;
using System.Reflection;

namespace Pelrobex.Chat.Tools.Guides;

/// <summary>
/// Loads Pelrobex process guides from embedded markdown resources. A guide is either at the
/// repository root - its resource name alone, one segment - or in a named folder, whose resource
/// name gains one per segment of the folder.
/// </summary>
public class GuideLoaderService
{
    /// <summary>
    /// The name of a folder's introductory guide.
    /// </summary>
    public const string INTRODUCTION = "introduction";

    private const string ResourcePrefix = "Pelrobex.Chat.Tools.Guides.";
    private const string ResourceSuffix = ".md";

    /// <summary>
    /// Separates a folder from a guide name in a guide's key, as it does in the embedded resource name.
    /// </summary>
    private const char FOLDER_SEPARATOR = '.';

    /// <summary>
    /// Resources are read at most once per process, on first use, and the thread-safety mode
    /// guarantees a single load. If the load throws, Lazy caches the exception and every later call
    /// throws it again.
    /// </summary>
    private static readonly Lazy<IReadOnlyDictionary<string, string>> Cache =
        new Lazy<IReadOnlyDictionary<string, string>>(LoadAllInternal, LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// The name a guide in a folder is addressed by - "methodology.setupData" - which
    /// is also the dot-joined tail of its embedded resource name.
    /// </summary>
    public static string Key(string folder, string name)
    {
        // Key(folder, "") gives "folder.", which Names uses as a prefix. The trailing separator
        // stops "setup" from matching "setupData.x".
        return folder + FOLDER_SEPARATOR + name;
    }

    /// <summary>True when the name addresses a guide inside a folder rather than at the repository root.</summary>
    public static bool IsInFolder(string guideName)
    {
        // Any dot counts. A guide name containing a dot at root level would be treated as
        // belonging to a folder.
        return guideName.IndexOf(FOLDER_SEPARATOR) >= 0;
    }

    /// <summary>Tries to load a guide by name, returning false when it does not exist.</summary>
    public bool TryLoad(string guideName, out string content)
    {
        return Cache.Value.TryGetValue(guideName, out content!);
    }

    /// <summary>The folders that contain at least one guide, in alphanumeric order.</summary>
    public IReadOnlyList<string> Folders()
    {
        // Only the first segment is taken, so "a.b.c" is listed under folder "a". Folders
        // differing only in case collapse to one entry.
        return Cache.Value.Keys
            .Where(IsInFolder)
            .Select(key => key.Substring(0, key.IndexOf(FOLDER_SEPARATOR)))
            .Distinct(System.StringComparer.OrdinalIgnoreCase)
            .OrderBy(folder => folder, System.StringComparer.Ordinal)
            .ToList();
    }

    /// <summary>
    /// The guides in one folder, as the names they are addressed by ("setupData.authentication"),
    /// in alphanumeric order. Empty when the folder does not exist.
    /// </summary>
    public IReadOnlyList<string> Names(string folder)
    {
        return Names(folder, true);
    }

    /// <summary>
    /// The guides in one folder, optionally omitting its introduction.
    /// </summary>
    public IReadOnlyList<string> Names(string folder, bool includeIntroduction)
    {
        string prefix = Key(folder, string.Empty);

        return Cache.Value.Keys
            .Where(key => key.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase))
            .Select(key => key.Substring(prefix.Length))
            .Where(name => includeIntroduction
                || !string.Equals(name, INTRODUCTION, System.StringComparison.OrdinalIgnoreCase))
            .OrderBy(name => name, System.StringComparer.Ordinal)
            .ToList();
    }

    /// <summary>
    /// Loads a guide by name: the file's name for a guide at the repository root
    /// ("materialGuide"), or the folder and that name joined with '.' for one in a folder
    /// ("setupData.authentication").
    /// </summary>
    /// <exception cref="System.ArgumentException">Thrown when guideName is null or blank.</exception>
    /// <exception cref="System.InvalidOperationException">Thrown when no guide with the given name exists.</exception>
    public string Load(string guideName)
    {
        if (string.IsNullOrWhiteSpace(guideName))
        {
            throw new System.ArgumentException("Guide name must not be empty.", nameof(guideName));
        }

        var guides = Cache.Value;

        if (!guides.TryGetValue(guideName, out var content))
        {
            throw new System.InvalidOperationException(
                $"Guide '{guideName}' not found. Available: " + string.Join(", ", guides.Keys));
        }

        return content;
    }

    /// <summary>Returns all loaded guides, keyed by name ("materialGuide", "setupData.authentication").</summary>
    public IReadOnlyDictionary<string, string> LoadAll()
    {
        return Cache.Value;
    }

    private static IReadOnlyDictionary<string, string> LoadAllInternal()
    {
        var assembly = typeof(GuideLoaderService).Assembly;
        // The case-insensitive comparer makes every lookup ignore case. Two resource names
        // differing only in case collapse to whichever is read last.
        var result = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        foreach (var resourceName in assembly.GetManifestResourceNames())
        {
            if (!resourceName.StartsWith(ResourcePrefix, System.StringComparison.Ordinal) ||
                !resourceName.EndsWith(ResourceSuffix, System.StringComparison.Ordinal))
            {
                continue;
            }

            // The name is the resource name minus prefix and suffix. For example,
            // "Pelrobex.Chat.Tools.Guides.setupData.authentication.md" becomes
            // "setupData.authentication".
            var name = resourceName
                .Substring(ResourcePrefix.Length, resourceName.Length - ResourcePrefix.Length - ResourceSuffix.Length);

            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream is null)
                {
                    continue;
                }

                using (var reader = new StreamReader(stream))
                {
                    result[name] = reader.ReadToEnd();
                }
            }
        }

        // Failing here, rather than returning an empty map, surfaces a build that embedded no
        // guides. Listing the names that were found makes a prefix mismatch visible.
        if (result.Count == 0)
        {
            throw new System.InvalidOperationException(
                $"No guides found. Expected embedded resources under {ResourcePrefix}. Available: "
                + string.Join(", ", assembly.GetManifestResourceNames()));
        }

        return result;
    }
}
