namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// The archive a file task's compress action makes (option TASK_FILESYS_CMPRSS_COMPRESS_TYPE_OPT); Zip is the default.
    /// </summary>
    public enum eCompressType
    {
        Zip = 1,
        SelfExtracting = 2
    }
}
