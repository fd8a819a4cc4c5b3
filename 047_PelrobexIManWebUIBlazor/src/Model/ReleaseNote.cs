/*
 * Holds release note data in one of two shapes. One is major and minor version, a date, and lists
 * of breaking changes, enhancements and fixes, each item an issue number with a description. The
 * other is a version string with ready markup. Each filled constructor sets only its own shape and
 * leaves the other shape's properties null.
 */
namespace Pelrobex.IManWebUI.Blazor.Model
{
    using System.Collections.Generic;

    public class ReleaseNote
    {
        public string MajorVersion { get; set; }
        public string MinorVersion { get; set; }
        public string Date { get; set; }
        public List<ReleaseNoteItem> BreakingChanges { get; set; }
        public List<ReleaseNoteItem> Enhancements { get; set; }
        public List<ReleaseNoteItem> Fixes { get; set; }
    
        /// <summary>The version the note is for and its markup (whatsnew/v{version}.html)</summary>
        public string Version { get; set; }
        public string Markup { get; set; }

        public ReleaseNote()
        {
        }

        public ReleaseNote(string version, string markup)
        {
            Version = version;
            Markup = markup;
        }

        /// <summary>
        /// The lists are stored by reference, so later changes to the caller's lists show in the
        /// note.
        /// </summary>
        public ReleaseNote(string majorVersion, string minorVersion, string date, List<ReleaseNoteItem> breakingChanges, List<ReleaseNoteItem> enhancements, List<ReleaseNoteItem> fixes)
        {
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            Date = date;
            BreakingChanges = breakingChanges;
            Enhancements = enhancements;
            Fixes = fixes;
        }
}

    public class ReleaseNoteItem
    {
        public string IssueNo { get; set; }
        public string Description { get; set; }
    }
}
