/*
 * Builds relative read URLs from a transform definition's options and record tree.
 * IsSteppableRequest picks the mode. A non-steppable read has one URL with $expand, $filter and
 * $top. A steppable read has a seed-list URL with only filter and top, and a per-item URL with
 * $expand and $custom. Each builder adds parameters to an empty StringBuilder before putting the
 * entity path in front, because AppendParameter picks '?' or '&' by whether the builder is still
 * empty.
 */
using System;
using System.Linq;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Acumatica// Acumatica
{
    internal class ReadUrlGenerator
    {
        public static bool IsSteppableRequest(TransformDefinition tfmDef)
        {
            // A missing or unparsable "stepread" value leaves result false. The read is still
            // steppable if any field in any record has a non-empty customType attribute.
            bool.TryParse(tfmDef.Options.GetProperty("stepread"), out bool result);
            return result
                || tfmDef.TransformRecords().Any(recDef => recDef.Any(fldDef => fldDef.HasAttribute("customType") && !string.IsNullOrEmpty(fldDef.AttributeByName("customType"))));
        }

        public static string GenerateUrlForNonSteppable(TransformDefinition tfmDef)
        {
            // For an inquiry, the expand list comes straight from the "inquiryExpand" option
            // instead of being derived from the record tree.
            bool inquiry = tfmDef.Options.HasProperty("INQ") && tfmDef.Options.GetProperty<bool>("INQ");
            EntityDescriptor entityDescriptor = EntityDescriptor.Parse(tfmDef.Options.GetProperty("importid"));
            string expand = inquiry ? tfmDef.Options.GetProperty("inquiryExpand") : GenerateExpand(tfmDef);
            StringBuilder sb = new StringBuilder();
            AppendParameter(sb, "$expand", expand);
            string filter = TranslateFilter(tfmDef.Options.GetProperty("filter"));
            AppendParameter(sb, "$filter", filter);
            AppendTopParameter(tfmDef, sb);
            // Placed last, for example giving "SalesOrder?$expand=Details&$filter=...&$top=10";
            // adding the entity first would make the first parameter start with '&'.
            InsertEntityAtBeginningOfString(entityDescriptor.Entity, sb);

            return sb.ToString();
        }

        public static string GenerateSeedListForSteppable(TransformDefinition tfmDef)
        {
            EntityDescriptor entityDescriptor = EntityDescriptor.Parse(tfmDef.Options.GetProperty("importid"));
            StringBuilder sb = new StringBuilder();
            string filter = TranslateFilter(tfmDef.Options.GetProperty("filter"));
            AppendParameter(sb, "$filter", filter);
            AppendTopParameter(tfmDef, sb);
            sb.Insert(0, entityDescriptor.Entity);

            return sb.ToString();
        }

        public static string GenerateUrlForSteppableRequest(TransformDefinition tfmDef)
        {
            EntityDescriptor entityDescriptor = EntityDescriptor.Parse(tfmDef.Options.GetProperty("importid"));
            StringBuilder sb = new StringBuilder();
            string expand = GenerateExpand(tfmDef);
            AppendParameter(sb, "$expand", expand);
            string custom = GenerateCustom(tfmDef);
            AppendParameter(sb, "$custom", custom);
            AppendTopParameter(tfmDef, sb);
            // The per-item URL is the entity path followed by the literal segment /%[SYS.ITEM],
            // then the query string.
            InsertEntityAtBeginningOfString(entityDescriptor.Entity + @"/%[SYS.ITEM]", sb);

            return sb.ToString();
        }


        private static string TranslateFilter(string filter)
        {
            return ODataFilterGenerator.TranslateFilter(filter);
        }

        private static void InsertEntityAtBeginningOfString(string entityType, StringBuilder sb)
        {
            sb.Insert(0, entityType);
        }

        private static void AppendTopParameter(TransformDefinition tfmDef, StringBuilder sb)
        {
            // An empty "top" counts as "0"; a value that isn't an integer fails the check with the
            // READER_OPTION_TOP_NOT_NUMBER_EX message.
            string topValue = tfmDef.Options.GetProperty("top") != "" ? tfmDef.Options.GetProperty("top") : "0";
            bool top = int.TryParse(topValue, out int topNumber);
            top.Check<ArgumentException>(AcumaticaRsrc.READER_OPTION_TOP_NOT_NUMBER_EX);
            // Zero, whether given or defaulted, leaves $top out of the URL.
            if (topNumber != 0)
                AppendParameter(sb, "$top", topValue);
        }

        private static void AppendParameter(StringBuilder sb, string parameterName, string parameterValue)
        {
            if (string.IsNullOrEmpty(parameterValue))
                return;


            // While the builder is empty the first parameter is opened with '?'; each later one is
            // joined with '&'.
            if (sb.Length == 0)
            {
                sb.Insert(0, '?');
            }
            else
            {
                sb.Append('&');
            }

            sb.Append(parameterName + "=" + parameterValue);
        }

        private static string GenerateCustom(TransformDefinition tfmDef)
        {
            StringBuilder result = new StringBuilder();

            var recordDefinition = tfmDef.TopRecordDefinition;
            // Custom references are gathered from the top record and all its descendants, depth
            // first, into one comma-separated list.
            GenerateCustomRecursively(recordDefinition, result);

            return result.ToString();
        }

        private static void GenerateCustomRecursively(TransformRecordDefinition recordDefinition, StringBuilder sb)
        {
            AddReferencedCustoms(recordDefinition, sb);

            // Process the child record definitions recursively
            foreach (var childRecordDef in recordDefinition.ChildrenRecords)
            {
                GenerateCustomRecursively(childRecordDef, sb);
            }
        }

        private static void AddReferencedCustoms(TransformRecordDefinition recordDefinition, StringBuilder sb)
        {
            // Custom references are appended as written, with dots kept, and repeats are not
            // removed.
            var customReferences = recordDefinition.Where((fldDef) => fldDef.HasAttribute("customReference")).Select((fldDef) => fldDef.AttributeByName("customReference"));
            foreach (var customRef in customReferences)
            {
                AppendCommaSeparatedList(sb, customRef, true);
            }
        }

        private static string GenerateExpand(TransformDefinition tfmDef)
        {
            StringBuilder result = new StringBuilder();
            EntityDescriptor entityDescriptor = EntityDescriptor.Parse(tfmDef.Options.GetProperty("importid"));
            // Entities listed in Constants.EntityHasAttributes always begin the expand list with
            // "Attributes".
            if (Constants.EntityHasAttributes.Contains(entityDescriptor.Entity))
            {
                AppendCommaSeparatedList(result, "Attributes", false);
            }

            var recordDefinition = tfmDef.TopRecordDefinition;
            GenerateExpandRecursively(recordDefinition, result);

            return result.ToString();
        }

        private static void GenerateExpandRecursively(TransformRecordDefinition recordDefinition, StringBuilder sb)
        {
            AddReferencedExpands(recordDefinition, sb);

            // Process the child record definitions recursively
            foreach (var childRecordDef in recordDefinition.ChildrenRecords)
            {
                // A child whose parent is not the top record is written as a slash path from below
                // the top record. For example, top with children Details (which has child
                // SubLines) and Contacts gives "Details,Details/SubLines,Contacts".
                if (childRecordDef.ParentRecord.ParentRecord != null)
                {
                    AppendSlashSeparatedListRecursively(sb, childRecordDef.ParentRecord);
                    sb.Append(childRecordDef.RecordId);
                }
                else
                {
                    // Direct children of the top record are added as their own RecordId,
                    // comma-separated, with dots turned into slashes.
                    AppendCommaSeparatedList(sb, childRecordDef.RecordId, false);
                }
                GenerateExpandRecursively(childRecordDef, sb);
            }
        }

        private static void AddReferencedExpands(TransformRecordDefinition recordDefinition, StringBuilder sb)
        {
            // Distinct drops repeated references within one record only; the same reference in two
            // records is written twice.
            var references = recordDefinition
                .Where(fldDef => fldDef.HasAttribute("reference"))
                .Select(fldDef => fldDef.AttributeByName("reference"))
                .Distinct();

            foreach (var reference in references)
            {
                // References of a nested record are prefixed with that record's path below the top
                // record; for example, reference "Item.Category" on Details gives
                // "Details/Item/Category".
                if (recordDefinition.ParentRecord != null)
                {
                    AppendSlashSeparatedListRecursively(sb, recordDefinition.ParentRecord);
                    sb.Append(recordDefinition.RecordId);
                    sb.Append("/");
                }

                AppendCommaSeparatedList(sb, reference, false);
            }
        }


        private static void AppendCommaSeparatedList(StringBuilder sb, string expand, bool custom = false)
        {
            // Dotted paths become slash paths for $expand, for example "Item.Category" becomes
            // "Item/Category"; custom entries keep their dots.
            if (!custom)
                expand = expand.Contains(".") ? expand.Replace(".", "/") : expand;
            if (sb.Length > 0)
            {
                // No comma is added when the builder is empty or already ends in '/', so a path
                // prefix and its last name stay joined.
                if (sb[sb.Length-1].ToString() != "/")
                {
                    sb.Append(",");
                }
            }

            sb.Append(expand);
        }

        private static void AppendSlashSeparatedListRecursively(StringBuilder sb, TransformRecordDefinition parentRecords)
        {
            if (sb.Length > 0)
            {
                // A comma opens a new path entry unless the builder is empty or already ends in a
                // separator.
                if (sb[sb.Length-1].ToString() != "/" && sb[sb.Length-1].ToString() != ",")
                {
                    sb.Append(",");
                }
            }

            // Recurses up to the top record first, so ancestors are written outermost first, each
            // followed by '/'. The top record itself, having no parent, is never written.
            if (parentRecords.ParentRecord != null)
            {
                AppendSlashSeparatedListRecursively(sb, parentRecords.ParentRecord);
                sb.Append(parentRecords.RecordId);
                sb.Append("/");
            }
        }
    }
}
