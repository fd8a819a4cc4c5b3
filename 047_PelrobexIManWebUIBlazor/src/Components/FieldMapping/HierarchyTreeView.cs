using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.ReparentTree;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Lists;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// Tree of the records in a hierarchical source, rooted at the hierarchy's root record.
    /// </summary>
    public partial class HierarchyTreeView : ComponentBase
    {
        private ReparentTreeView _tree;
        private List<ReparentTreeNode> _nodes;

        [Parameter]
        public HierarchySetupDto Setup { get; set; }

        [Parameter]
        public string SelectedRecordId { get; set; }

        /// <summary>Whether the node context menu is offered. The caller owns when editing is allowed.</summary>
        [Parameter]
        public bool Enabled { get; set; }

        /// <summary>Whether drag and drop re-parenting is allowed.</summary>
        [Parameter]
        public bool AllowDrag { get; set; }

        [Parameter]
        public EventCallback<string> NodeSelected { get; set; }

        [Parameter]
        public EventCallback<string> DeleteRequested { get; set; }

        [Parameter]
        public EventCallback<string> RenameRequested { get; set; }

        [Parameter]
        public EventCallback<HierarchyReparentRequest> ReparentRequested { get; set; }

        /// <summary>
        /// Optional predicate; when supplied and it returns true a "Hoist" context-menu item is
        /// offered for the node. Null hides the item. The caller decides which nodes qualify.
        /// </summary>
        [Parameter]
        public System.Func<string, bool> CanHoist { get; set; }

        [Parameter]
        public EventCallback<string> HoistRequested { get; set; }

        /// <summary>
        /// True when the tree has a pending move. Delegates to the inner tree's flag; false
        /// until the tree is available.
        /// </summary>
        public bool HasPendingMove => _tree != null && _tree.HasPendingMove;

        private List<ReparentTreeNode> BuildNodes()
        {
            var nodes = new List<ReparentTreeNode>();
            var rootId = Setup?.HierarchyFromRecordId;

            // Nothing to draw when there is no root or the root is not among the records.
            if (string.IsNullOrEmpty(rootId) || Setup.Records == null || Setup.Records.All(r => r.RecordId != rootId))
            {
                return nodes;
            }

            // Index children under their parent and collect the root's subtree. Every record is
            // added; those outside the subtree are marked as not selectable.
            var byParent = Setup.Records.ToLookup(r => r.ParentRecordId);
            var inSubtree = new System.Collections.Generic.HashSet<string>();
            CollectSubtree(rootId, byParent, inSubtree);

            foreach (var record in Setup.Records)
            {
                var isPrimaryRoot = record.RecordId == rootId;
                // Records outside the root's subtree are still listed but cannot be selected or
                // renamed.
                var keep = inSubtree.Contains(record.RecordId);
                nodes.Add(new ReparentTreeNode
                {
                    Id = record.RecordId,
                    ParentId = record.ParentRecordId,
                    Badges = BadgesFor(record, isPrimaryRoot, keep),
                    CssClasses = ClassesFor(record, isPrimaryRoot, keep),
                    IsSelectable = keep,
                    IsDeletable = !isPrimaryRoot && !record.IsInherited,
                    IsRenamable = keep && !record.IsInherited
                });
            }

            return nodes;
        }

        // Collects recordId and every descendant reachable through the parent to children index.
        private static void CollectSubtree(
            string recordId,
            System.Linq.ILookup<string, HierarchyRecordDto> byParent,
            System.Collections.Generic.HashSet<string> collected)
        {
            // Add returning false stops the walk on an id already seen, so a parent cycle cannot
            // recurse without end.
            if (!collected.Add(recordId))
            {
                return;
            }

            foreach (var child in byParent[recordId])
            {
                CollectSubtree(child.RecordId, byParent, collected);
            }
        }
    }
}
