namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Contains information on how the client code has interacted with the Loaded Integration user interface.
    /// </summary>
    public enum LoadedIntegrationSaveOption
    {
        /// <summary>
        /// First member, so it is the default value when no choice has been recorded.
        /// </summary>
        Undefined,
        Save,
        Discard,
        KeepAutosaved
    }

    /// <summary>
    /// Outcome of a transform validation request, covering failures of the call itself as well as
    /// validation errors.
    /// </summary>
    public enum ValidateTransformStatus
    {
        Completed,
        Error,
        Cancelled,
        TimedOut,
        ConnectionFailed,
        Unchanged,
        NoResult
    }

    /// <summary>
    /// Outcome of a reader schema refresh, separating preconditions not met from detection errors.
    /// </summary>
    public enum RefreshReaderSchemaStatus
    {
        Completed,
        NotAReader,
        InvalidIoController,
        DestructiveRevisionsDetected,
        NoIntegrationLoaded,
        TransformNotFound,
        Error,
        DetectionNotSupported,
        NotApplicable
    }

}
