/*
 * Exposes HTTP endpoints that read or change one transform of the currently loaded job definition,
 * selected by its hash through the base class's GetCheckTransformByHash. The actions that change
 * the transform (audit, priority, id, comment, properties) apply the change to the in-memory
 * definition and await AutoSaveDefinition before replying. GetSetup and ValidateTransformId only
 * read. Preview can also send the whole definition as XML to the data service to execute the
 * transform. SetProperties is the only action that catches exceptions and reports them in its
 * result; the others let them propagate.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.InternalServices.Integration.Design.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.Diagramming;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.InternalServices.Integration.Transforms
{
    [Route("integration-api/transformsetup")]
    public class TransformSetupController : LoadedDefinitionControllerBase
    {
        /// <summary>
        /// Used only by Preview, to execute the transform on the data service.
        /// </summary>
        private readonly IDataServiceClient _dataServiceClient;

        public TransformSetupController(
            ILoadedJobDefinitionManager loadedJobDefinitionManager, IJobDefinitionLoader jobDefinitionLoader,
            IDataServiceClient dataServiceClient)
            : base(loadedJobDefinitionManager, jobDefinitionLoader)
        {
            _dataServiceClient = dataServiceClient;
        }

        [HttpPost]
        [Route("updateaudit")]
        public async Task<UpdateTransformResult> UpdateAudit([FromBody] UpdateAuditRequest request)
        {
            // Overwrites every audit setting from the DTO rather than patching individual
            // settings. Null strings become empty and a null summary list becomes an empty list,
            // so after this call those settings are not null.
            var jobDef   = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            var tfmDef   = GetCheckTransformByHash(jobDef, request.TransformHash);
            var dto      = request.Audit;
            var audit    = tfmDef.AuditDefinition;

            audit.ErrorAction    = dto.ErrorAction;
            audit.LogStart       = dto.LogStart;
            audit.LogEnd         = dto.LogEnd;
            audit.ReportWarnings = dto.ReportWarnings;
            audit.ReportGroup    = dto.ReportGroup    ?? string.Empty;
            audit.SummaryHeader  = dto.SummaryHeader  ?? string.Empty;
            audit.AuditSummary   = dto.AuditSummary   ?? new List<string>();

            await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

            return new UpdateTransformResult { OK = true };
        }

        [HttpGet]
        [Route("getsetup")]
        public async Task<TransformSetupModel> GetSetup(string transformHash)
        {
            var jobDef      = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            var tfmDef      = GetCheckTransformByHash(jobDef, transformHash);

            // The model is built synchronously; Task.FromResult only wraps it to fit the async
            // signature. SiblingCount is the size of TransformsByParent for this transform's
            // parent id. Comment reads the same description option that UpdateComment writes. The
            // counter list depends only on the transform type.
            var model = await Task.FromResult(new TransformSetupModel
            {
                Priority      = tfmDef.Priority,
                SiblingCount  = jobDef.TransformsByParent(tfmDef.ParentId).Count,
                Audit         = BuildAudit(tfmDef),
                ReportGroups  = BuildReportGroups(jobDef),
                TransformId   = tfmDef.TransformId,
                Comment       = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION),
                AuditCounters = AuditSummaryCounterCatalog.CountersFor(tfmDef.TransformType).ToList(),
            });

            return model;
        }

        // POST /integration-api/transformsetup/validatetransformid
        [HttpPost]
        [Route("validatetransformid")]
        public async Task<ValidateTransformIdResult> ValidateTransformId([FromBody] ValidateTransformIdRequest request)
        {
            var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

            // Called only for its check of the hash; the returned transform is not needed here.
            GetCheckTransformByHash(jobDef, request.TransformHash);

            // A null id is looked up as empty. Example: if editing hash H with id "Load" and
            // "Load" belongs to H, IsUnique is true; if "Load" belongs to a different hash, it is
            // false.
            var existing = jobDef.TransformDefinition(request.TransformId ?? string.Empty);

            // unique if no transform has this id, or it belongs to the transform being edited
            var result = await Task.FromResult(new ValidateTransformIdResult
            {
                IsUnique = existing == null || existing.HashCode == request.TransformHash,
            });
            return result;
        }

        // POST /integration-api/transformsetup/preview
        [HttpPost]
        [Route("preview")]
        public async Task<PreviewRunResult> Preview([FromBody] PreviewRunRequest request)
        {
            var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            var tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);
            // Without Run, the action only returns the transform definition as JSON. With Run, the
            // transform is executed first and the JSON is built afterwards.
            if (request.Run)
            {
                // The data service receives the job id, the transform hash and the full job
                // definition serialised from the in-memory state via GetXmlNode().OuterXml.
                var dataRequest = new DataServiceRequest()
                {
                    JobId = jobDef.JobId,
                    TransformHash = request.TransformHash,
                    JobDefinitionXml = jobDef.GetXmlNode().OuterXml,
                };
                // Awaited, so the JSON below is built only after execution returns. An exception
                // here propagates because this action has no catch.
                await _dataServiceClient.ExecuteTransform(dataRequest);

            }
            return new PreviewRunResult()
            {
                JobId = jobDef.JobId,
                TransformDefinitionJson = TransformDefinitionJSONTransformer.ToJSON(tfmDef).ToString(),
            };
        }

        // POST /integration-api/transformsetup/updatepriority
        [HttpPost]
        [Route("updatepriority")]
        public async Task<UpdateTransformResult> UpdatePriority([FromBody] UpdatePriorityRequest request)
        {
            var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            var tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);

            // The priority is stored as given; no range or sibling-order check is made here.
            tfmDef.Priority = request.Priority;

            await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

            return new UpdateTransformResult { OK = true };
        }

        // POST /integration-api/transformsetup/updateTransformId
        [HttpPost]
        [Route("updateTransformId")]
        public async Task<UpdateTransformResult> UpdateTransformId([FromBody] UpdateTransformIdRequest request)
        {
            var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            var tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);

            // No uniqueness check is made here; ValidateTransformId is the separate endpoint for
            // that test.
            tfmDef.TransformId = request.NewTransformId;

            await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

            return new UpdateTransformResult { OK = true };
        }

        // POST /integration-api/transformsetup/updateComment
        [HttpPost]
        [Route("updateComment")]
        public async Task<UpdateTransformResult> UpdateComment([FromBody] UpdateTransformCommentRequest request)
        {
            var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            var tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);

            // The comment is kept as the transform's description option, the same key that
            // GetSetup and SetProperties read back.
            tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION, request.Comment, false);

            await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

            return new UpdateTransformResult { OK = true };
        }

        // POST /integration-api/transformsetup/setProperties
        [HttpPost]
        [Route("setProperties")]
        public async Task<NodeDetails> SetProperties([FromBody] SetPropertiesRequest request)
        {
            try
            {
                // The request needs a non-blank NodeHash and at least one property. NodeHash is
                // used as the transform hash below.
                ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrWhiteSpace(request?.NodeHash), Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);
                ExceptionExtensions.Check<ArgumentException>(request.Properties != null && request.Properties.Count > 0, Exceptions.JOB_ADD_LOAD_DEL_INVALID_REQUEST);

                var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
                var tfmDef = GetCheckTransformByHash(jobDef, request.NodeHash);

                // Target "iocontroller" in any letter case sends the properties to the transform's
                // IO controller. Any other value, including null, writes them as transform
                // options.
                var isIOController = string.Equals(request.Target, "iocontroller", StringComparison.OrdinalIgnoreCase);
                if (isIOController)
                {
                    var ioController = tfmDef.IOController;
                    foreach (var property in request.Properties)
                    {
                        ioController.SetProperty(property.Key, property.Value);
                    }
                }
                else
                {
                    foreach (var property in request.Properties)
                    {
                        tfmDef.Options.SetProperty(property.Key, property.Value, false);
                    }
                }

                // All properties are written first, followed by a single save.
                await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

                // The description is read back after the writes, so if the options path set the
                // description key, the new value is returned.
                return new NodeDetails
                {
                    IsOK = true,
                    TransformHash = tfmDef.HashCode,
                    TransformId = tfmDef.TransformId,
                    Comment = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION),
                };
            }
            catch (Exception ex)
            {
                // A failure returns IsOK false with the exception message, and TransformHash,
                // TransformId and Comment are left unset.
                return new NodeDetails
                {
                    IsOK = false,
                    Error = ex.Message,
                };
            }
        }

        /// <summary>
        /// Copies the transform's audit settings into the DTO that GetSetup returns; this is the
        /// reverse of what UpdateAudit writes.
        /// </summary>
        private static AuditDefinitionDto BuildAudit(TransformDefinition tfmDef)
        {
            var audit = tfmDef.AuditDefinition;
            return new AuditDefinitionDto
            {
                ErrorAction      = audit.ErrorAction,
                LogStart         = audit.LogStart,
                LogEnd           = audit.LogEnd,
                ReportWarnings   = audit.ReportWarnings,
                ReportGroup      = audit.ReportGroup,
                SummaryHeader    = audit.SummaryHeader,
                AuditSummary     = audit.AuditSummary,
            };
        }

        /// <summary>
        /// A null definition yields an empty list; otherwise the list has one model per report
        /// group, in the order the definition enumerates them.
        /// </summary>
        private static List<ReportGroupModel> BuildReportGroups(Pelrobex.JobDefinition.JobDefinition jobDef)
        {
            var list = new List<ReportGroupModel>();
            if (jobDef != null)
            {
                foreach (var rg in jobDef.ReportGroups)
                {
                    list.Add(new ReportGroupModel
                    {
                        HashCode      = rg.HashCode,
                        ReportGroupId = rg.ReportGroupId,
                        EmailSubject  = rg.EmailSubject,
                        EmailGroup    = rg.EmailGroup,
                    });
                }
            }
            return list;
        }
    }
}
