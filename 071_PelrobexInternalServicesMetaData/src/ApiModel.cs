using Pelrobex.Connectors;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Pelrobex.InternalServices.MetaData.Model
{
    /// <summary>
    /// Route and query-parameter names shared by clients and the service; changing a value here
    /// breaks any caller built against the old string.
    /// </summary>
    public class ApiModel
    {
        //Public Urls

        /// <summary>
        /// the default public endpoint for calls onto this API.
        /// </summary>
        public const string META_DATA_CTLR_PATH = "/metadata-api/MetaPresenter";

        /// <summary>
        /// Controller path without the "/metadata-api" prefix, for calls routed through the YARP
        /// proxy.
        /// </summary>
        public const string META_DATA_YARP_CTLR_PATH = "/MetaPresenter";

        public const string META_GET_LOADED_INSTANCE = "GetLoadedInstance";

        public const string META_LOAD_PRESENTER = "LoadMetaPresenter";

        public const string META_LOAD_WRT_PRESENTER = "LoadWritePresenter";
        
        public const string META_PRESENTER_LOADED = "IsPresenterLoaded";

        public const string META_GET_IMPORTS = "GetSupportedImports";

        public const string META_GET_VIEWS = "Views";

        public const string META_GET_FIELDS = "GetFieldDescriptions";

        public const string META_VALIDATE_RDR_OPTIONS = "ValidateReaderOptions";
        
        public const string META_CLOSE_PRESENTER = "CloseMetaPresenter";

        public const string META_INVALIDATE_CONNECTOR_CACHE = "InvalidateConnectorCache";

        public const string META_INVALIDATE_CONNECTOR = "InvalidateConnector";
        

        //Query Parms
        public const string META_JOB_QUERY = "jobId";

        /// <summary>
        /// Query parameter carrying the presenter hash code; together with jobId it selects a
        /// loaded presenter.
        /// </summary>
        public const string META_HASH_QUERY = "hashCode";

        public const string META_IMPORT_TYPE_QUERY = "importType";

        public const string META_VIEW_ID_QUERY = "viewId";

        //imaging

        public const string IMAGE_CTLR_PATH = "/metadata-api/ConnectorImage";

        /// <summary>
        /// Image controller path without the "/metadata-api" prefix, for calls routed through the
        /// YARP proxy.
        /// </summary>
        public const string IMAGE_YARP_CTLR_PATH = "/ConnectorImage";
    }

    /// <summary>
    /// messages and responses for presenters
    /// </summary>
    public class CloseMetaPresenterRequest
    {
        /// <summary>
        /// Job whose presenters are closed; HashCodes narrows which presenters of that job are
        /// meant.
        /// </summary>
        public string JobId { get; set; }
        public List<string> HashCodes { get; set; }
    }

    public class CloseMetaPresenterResponse
    {
        public bool Status { get; set; }
        public string StatusMessage { get; set; }
    }

    public class GetFieldDescriptionsResponse
    {
        /// <summary>
        /// Field descriptions are returned as a single RecordAttributes value, not a list.
        /// </summary>
        public RecordAttributes FieldDescriptions { get; set; } 
    }

    public class GetMetaPresenterResponse
    {
        /// <summary>
        /// Null unless a presenter instance is returned.
        /// </summary>
        public ICustomMetaExtender MetaExtender { get; set; } = null;
    }

    public class GetSupportedImportsResponse
    {
        /// <summary>
        /// list of supported imports
        /// </summary>
        public List<SystemImport> PermittedImports { get; set; }
    }

    public class InvalidateConnectorResponse
    {
        public bool Status { get; set; }
    }

    /// <summary>
    /// response from IsPresenterLoaded
    /// </summary>
    public class IsPresenterLoadedResponse
    {
        public bool Status { get; set; }
    }

    /// <summary>
    /// request to create a meta model for a real system
    /// </summary>
    public record LoadMetaPresenterRequest
    {
        /// <summary>
        /// All identifiers default to null, so callers must set them explicitly.
        /// </summary>
        public string JobId { get; set; } = null;
        public string HashCode { get; set; } = null;
        /// <summary>
        /// False by default, so a request that does not set it is treated as not a reader.
        /// </summary>
        public bool IsReader { get; set; } = false;
        public string SystemId { get; set; } = null;
    }

    /// <summary>
    /// A response object indicating the status.
    /// </summary>
    public class LoadMetaPresenterResponse
    {
        public string Message { get; set; }
        public bool Status { get; set; } = false;
    }

    /// <summary>
    /// request to load a writer. Note that this is very different from the reader
    /// because writers are complex and many types, so we need to be told what "thing" we want to create.
    /// </summary>
    public class LoadWriterPresenterRequest
    {
        public string JobId { get; set; } = null;
        public string HashCode { get; set; } = null;
        public string ConnectorId { get; set; } = null;
        public string ConnectorString { get; set; } = null;
        /// <summary>
        /// Tells us what type of output writer is required to process our export job.
        /// </summary>
        public eOutputWriterType WriterType { get; set; }
    }

    /// <summary>
    /// request to validate the incoming options
    /// </summary>
    public class ValidateReaderOptionsRequest
    {
        public string JobId { get; set; } = null;
        public string TransformDefinitionString { get; set; } = null;
        /// <summary>
        /// Option definitions; OptionValues carries the submitted values for them.
        /// </summary>
        public List<ReaderOption> Options { get; set; }

        public string[] OptionValues { get; set; }
    }

    public record ValidateReaderOptionsResponse
    {
        /// <summary>
        /// False by default, so a response that is never filled in reads as a failed validation.
        /// </summary>
        public bool OK { get; set; } = false;
        public string Message { get; set; } = null;
    }

    public class ViewsResponse
    {
        /// <summary>
        /// Each view is described by its own RecordAttributes.
        /// </summary>
        public List<RecordAttributes> Views { get; set; }
    }
}
