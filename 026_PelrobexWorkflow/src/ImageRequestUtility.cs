/*
 * Validates a value before it goes into query text: a null or empty value, or one containing a
 * single quote or percent sign, throws DocumentImageRetrieveException naming the field.
 */
namespace Pelrobex.Workflow
{
    public class ImageRequestUtility
    {
        static private readonly char[] illegalValueCharacters = { '\'', '%' };

        public static void CheckQueryValue(string fieldName, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new DocumentImageRetrieveException(string.Format(WorkflowRsrc.VIS_IMAGE_MISSING_EMPTY_REQUEST, fieldName));
            }
            if (value.IndexOfAny(illegalValueCharacters) >=0)
            {
                throw new DocumentImageRetrieveException(string.Format(WorkflowRsrc.VIS_IMAGE_INVALID_CHARS, fieldName));
            }
        }
    }
}
