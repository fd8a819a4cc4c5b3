using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Components.ReparentTree
{
    /// <summary>
    /// One row of <see cref="ReparentTreeView"/>: the tree's own view of a node. The tree arranges
    /// nodes by <see cref="ParentId"/>.
    /// </summary>
    public class ReparentTreeNode
    {
        /// <summary>Unique identifier; also what <c>ReparentRequested</c> and the other callbacks carry.</summary>
        public string Id { get; set; }
        /// <summary>Parent node's Id, or null for a root of the tree.</summary>
        public string ParentId { get; set; }
        /// <summary>Shown as a hover title on the row's Id.</summary>
        public string Description { get; set; }
        /// <summary>Small labels rendered after the Id.</summary>
        public IReadOnlyList<string> Badges { get; set; }
        /// <summary>Added to the row for consumer styling.</summary>
        public string CssClasses { get; set; }
        /// <summary>Whether a click on the row raises <c>NodeSelected</c>.</summary>
        public bool IsSelectable { get; set; } = true;
        /// <summary>Whether a delete icon button is rendered; click raises <c>DeleteRequested</c>.</summary>
        public bool IsDeletable { get; set; }
        /// <summary>Whether a rename icon button is rendered; click raises <c>RenameRequested</c>.</summary>
        public bool IsRenamable { get; set; }
    }
}
