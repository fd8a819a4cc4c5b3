using System.Text;
using System.Text.Json;
using Pelrobex.Chat.Tools.Guides;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Loads guides on demand. Guides live in named folders, each with an introduction and further named guides.
/// </summary>
public class GuideTools
{
    private readonly GuideLoaderService _guideLoader;

    public GuideTools()
        : this(new GuideLoaderService())
    {
    }

    public GuideTools( GuideLoaderService guideLoader )
    {
        _guideLoader = guideLoader;
    }

    /// <summary>Returns a guide by folder and name, or a folder's introduction with its guide names when name is omitted.</summary>
    public string LoadGuide( string? folder, string? name = "" )
    {
        // Null and whitespace are treated like an omitted argument, so LoadGuide(null) lists the
        // folders.
        string folderKey = ( folder ?? string.Empty ).Trim();
        string nameKey = ( name ?? string.Empty ).Trim();
        string folders = string.Join( ", ", _guideLoader.Folders() );

        if ( folderKey.Length == 0 )
        {
            return "Guide folders: " + folders + ". Call LoadGuide('<folder>') for a folder's introduction and guide names, or LoadGuide('<folder>', '<name>') for one guide.";
        }

        // An empty name list is taken to mean the folder does not exist, so a folder without
        // guides reports as unknown.
        IReadOnlyList<string> names = _guideLoader.Names( folderKey );
        if ( names.Count == 0 )
        {
            return "No guide folder named '" + folderKey + "'. Folders: " + folders + ".";
        }

        if ( nameKey.Length == 0 )
        {
            StringBuilder sb = new StringBuilder();
            // A folder without an introduction guide still lists its guide names.
            if ( _guideLoader.TryLoad( GuideLoaderService.Key( folderKey, "introduction" ), out string introduction ) )
            {
                sb.AppendLine( introduction );
                sb.AppendLine();
            }

            sb.Append( "Guides in '" + folderKey + "': " + string.Join( ", ", _guideLoader.Names( folderKey, false ) ) + ". Call LoadGuide('" + folderKey + "', '<name>') for one." );
            return sb.ToString();
        }

        if ( _guideLoader.TryLoad( GuideLoaderService.Key( folderKey, nameKey ), out string content ) )
        {
            return content;
        }

        return "No guide named '" + nameKey + "' in '" + folderKey + "'. Available: " + string.Join( ", ", names ) + ".";
    }

    /// <summary>
    /// Loads several guides in one call. Each entry is 'folder/name', or a folder alone for its introduction and guide names.
    /// Returns their contents concatenated in the order given, skipping blank and duplicate entries.
    /// </summary>
    public string LoadGuides( string? guidesJson )
    {
        List<string>? requested = null;
        try
        {
            // An empty string or non-string array elements throw JsonException, and the literal
            // "null" yields null. Both end in the usage message below.
            requested = JsonSerializer.Deserialize<List<string>>( guidesJson ?? string.Empty );
        }
        catch ( JsonException )
        {
            requested = null;
        }

        if ( requested == null || requested.Count == 0 )
        {
            return "guidesJson must be a JSON array of 'folder/name' entries, e.g. [\"recipes/order-import\",\"readers/excel\"]. Folders: " + string.Join( ", ", _guideLoader.Folders() ) + ".";
        }

        StringBuilder sb = new StringBuilder();
        // Entries are trimmed before de-duplication, so " a/b" and "A/B" count as one. The first
        // spelling is kept and order is preserved.
        foreach ( string entry in requested.Where( value => !string.IsNullOrWhiteSpace( value ) ).Select( value => value.Trim() ).Distinct( StringComparer.OrdinalIgnoreCase ) )
        {
            // Splits at the first slash only. "a/b/c" asks folder "a" for guide "b/c", and "a/"
            // gives an empty name, which returns the introduction.
            int separator = entry.IndexOf( '/' );
            string folder = separator < 0 ? entry : entry.Substring( 0, separator );
            string guide = separator < 0 ? string.Empty : entry.Substring( separator + 1 );
            sb.AppendLine( "===== " + entry + " =====" );
            // Going through LoadGuide means an unknown folder or name shows its message inline
            // under its header instead of failing the whole call.
            sb.AppendLine( LoadGuide( folder, guide ) );
            sb.AppendLine();
        }

        return sb.ToString();
    }
}
