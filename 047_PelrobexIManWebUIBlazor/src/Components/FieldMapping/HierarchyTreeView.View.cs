/*
 * Renders the hierarchy records as a ReparentTreeView, rebuilding its node list on every parameter
 * update and passing selection, flags and callbacks straight through. Reparent requests from the
 * tree become HierarchyReparentRequest values, with the tree's node Id used as the record id. Two
 * static helpers derive a record's badge labels and CSS classes from its root, inherited,
 * parent-sourced and keep flags.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Components.ReparentTree;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// The rest of HierarchyTreeView (was missing): the records drawn in the reparent tree, with their badges and classes.
    /// </summary>
    public partial class HierarchyTreeView
    {
        /// <summary>
        /// The list is rebuilt on every parameter update, so any parameter change refreshes what
        /// the tree shows.
        /// </summary>
        protected override void OnParametersSet() => _nodes = BuildNodes();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ReparentTreeView>(0);
            builder.AddAttribute(1, nameof(ReparentTreeView.Nodes), (IReadOnlyList<ReparentTreeNode>)_nodes);
            // Setup is handed to the tree as its data version.
            builder.AddAttribute(2, nameof(ReparentTreeView.DataVersion), Setup);
            builder.AddAttribute(3, nameof(ReparentTreeView.SelectedId), SelectedRecordId);
            builder.AddAttribute(4, nameof(ReparentTreeView.Enabled), Enabled);
            builder.AddAttribute(5, nameof(ReparentTreeView.AllowDrag), AllowDrag);
            builder.AddAttribute(6, nameof(ReparentTreeView.NodeSelected), NodeSelected);
            builder.AddAttribute(7, nameof(ReparentTreeView.DeleteRequested), DeleteRequested);
            builder.AddAttribute(8, nameof(ReparentTreeView.RenameRequested), RenameRequested);
            // The tree's generic request is mapped field by field: its Id becomes RecordId and
            // NewParentId is carried over unchanged.
            builder.AddAttribute(9, nameof(ReparentTreeView.ReparentRequested), EventCallback.Factory.Create<ReparentTreeRequest>(this,
                request => ReparentRequested.InvokeAsync(new HierarchyReparentRequest { RecordId = request.Id, NewParentId = request.NewParentId })));
            // Blazor sets this reference only after the tree has rendered, so _tree is null before
            // the first render.
            builder.AddComponentReferenceCapture(10, tree => _tree = (ReparentTreeView)tree);
            builder.CloseComponent();
        }

        /// <summary>
        /// Badges come in a fixed order, root first; for example, an inherited record outside the
        /// hierarchy gets "inherited" then "outside hierarchy".
        /// </summary>
        private static IReadOnlyList<string> BadgesFor(HierarchyRecordDto record, bool isPrimaryRoot, bool keep)
        {
            var badges = new List<string>();
            if (isPrimaryRoot)
                badges.Add("root");
            if (record.IsInherited)
                badges.Add("inherited");
            if (record.IsParentSourced)
                badges.Add("from parent");
            if (!keep)
                badges.Add("outside hierarchy");
            return badges;
        }

        /// <summary>
        /// The classes are separated by spaces: an inherited root that is kept yields
        /// "hierarchy-root inherited " with a trailing space, and a plain record that is not kept
        /// yields just "outside".
        /// </summary>
        private static string ClassesFor(HierarchyRecordDto record, bool isPrimaryRoot, bool keep)
            => (isPrimaryRoot ? "hierarchy-root " : string.Empty)
               + (record.IsInherited ? "inherited " : string.Empty)
               + (keep ? string.Empty : "outside");
    }
}
