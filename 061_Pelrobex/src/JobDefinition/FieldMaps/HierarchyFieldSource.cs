/*
 * Decides field sourcing for hierarchy transforms. The record named by the hierarchy-from option,
 * and those of its descendants the parent transform does not hold, take their fields from the
 * parent transform's hierarchy-from record. Static helpers read that option and walk the record
 * tree, and HierarchyFieldMapOperations uses them too.
 */
using Pelrobex.Resources;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.FieldMaps
{
   public class HierarchyFieldSource : IFieldSource
   {
      public bool                          UsesParentFields(TransformDefinition transformDefinition, string recordId)
      {
         return IsParentSourced(transformDefinition, recordId);
      }

      /// <summary>
      /// Every parent-sourced record gets the same fields, those of the parent's hierarchy-from
      /// record, whatever sourceRecordId is.
      /// </summary>
      public IEnumerable<TransformRecordField> ParentFields(TransformDefinition  transformDefinition,
                                                            string               sourceRecordId)
      {
         // The hierarchy-from record is the parent-owned source of a hierarchy transform.
         string hierarchyFromRecordId    = HierarchyFromRecordId(transformDefinition);
         return transformDefinition.ParentTransform[hierarchyFromRecordId];
      }

      public static bool                   IsParentSourced(TransformDefinition transformDefinition, string recordId)
      {
         // The hierarchy-from record is parent-owned.
         string hierarchyFromRecordId    = HierarchyFromRecordId(transformDefinition);

         // The root itself counts as parent-sourced without walking the tree.
         if (hierarchyFromRecordId == recordId)   return true;

         // So are its descendants that the parent transform does not hold.
         return DescendantRecordIds(transformDefinition, hierarchyFromRecordId).Contains(recordId)
            && !transformDefinition.ParentTransform.HasRecord(recordId);
      }

      public static string                 HierarchyFromRecordId(TransformDefinition transformDefinition)
      {
         return transformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT);
      }

      /// <summary>
      /// Recursive depth-first walk, each child followed by its own subtree. Example: R with
      /// children A (child A1) and B gives [A, A1, B]. recordId itself is not in the list, and a
      /// leaf gives an empty list.
      /// </summary>
      public static List<string>           DescendantRecordIds(TransformDefinition transformDefinition, string recordId)
      {
         List<string> descendantIds    = new List<string>();
         foreach (TransformRecordDefinition child in transformDefinition.TransformRecordsByParent(recordId))
         {
            descendantIds.Add(child.RecordId);
            descendantIds.AddRange(DescendantRecordIds(transformDefinition, child.RecordId));
         }
         return descendantIds;
      }
   }
}
