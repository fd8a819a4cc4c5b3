using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Chat.Tools.Security;

/// <summary>
/// Supplies the permitted roots from configuration: the built-in InputData and OutputData folders under the base directory,
/// followed by the host's configured roots.
/// </summary>
public class ConfiguredAllowedRootsProvider : IAllowedRootsProvider
{
    public const string INPUT_DATA_FOLDER  = "InputData";
    public const string OUTPUT_DATA_FOLDER = "OutputData";

    private readonly IReadOnlyList<string> _roots;

    /// <summary>
    /// Creates a provider over the InputData and OutputData folders of an install, followed by the configured roots.
    /// </summary>
    public static ConfiguredAllowedRootsProvider ForInstall(string baseDirectory, string? configuredRoots)
    {
        // The built-in folders always come first and sit under baseDirectory. A relative
        // baseDirectory is resolved later by PathAccessPolicy against the current directory.
        var roots = new List<string>
        {
            System.IO.Path.Combine(baseDirectory, INPUT_DATA_FOLDER),
            System.IO.Path.Combine(baseDirectory, OUTPUT_DATA_FOLDER)
        };

        roots.AddRange(Split(configuredRoots));

        return new ConfiguredAllowedRootsProvider(roots);
    }

    /// <summary>Creates a provider from a semicolon-separated list of root directories.</summary>
    public ConfiguredAllowedRootsProvider(string? configuredRoots)
        : this(Split(configuredRoots))
    {
    }

    private static IEnumerable<string> Split(string? configuredRoots)
    {
        if (string.IsNullOrWhiteSpace(configuredRoots))
        {
            return Enumerable.Empty<string>();
        }

        // With RemoveEmptyEntries and TrimEntries, "a; ;b;" yields "a" and "b".
        return configuredRoots.Split(
            new[] { ';' },
            StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    /// <summary>Creates a provider from an explicit list of root directories.</summary>
    public ConfiguredAllowedRootsProvider(IEnumerable<string> roots)
    {
        // Null input gives no roots. Blank entries are dropped and the rest trimmed, so the list
        // can be empty, and an empty list means nothing is permitted.
        _roots = (roots ?? Enumerable.Empty<string>())
            .Where(r => !string.IsNullOrWhiteSpace(r))
            .Select(r => r.Trim())
            .ToArray();
    }

    /// <inheritdoc />
    public IReadOnlyList<string> GetAllowedRoots()
    {
        return this._roots;
    }
}
