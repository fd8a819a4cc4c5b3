/*
 * Declares an error priority enum that matches its COM type library counterpart by type
 * identifier.
 */
namespace AccpacCOMAPI
{
    [System.Runtime.InteropServices.TypeIdentifierAttribute("4e5368a1-a652-11d2-9b94-00104b71eb3f", "AccpacCOMAPI.tagErrorPriority")]
    public enum tagErrorPriority
    {
        /// <summary>
        /// Values count up from zero in declared order, so ERRPRI_SECURITY equals 4.
        /// </summary>
        ERRPRI_SEVERROR,
        ERRPRI_MESSAGE,
        ERRPRI_WARNING,
        ERRPRI_ERROR,
        ERRPRI_SECURITY
    }
}
