/*
 * Edits the diagram of one job definition for a web client, exposed as a WCF service: it adds,
 * moves, connects, disconnects and deletes transform nodes and annotations, and reports node
 * details as JSON. Every method works in place on the job definition captured at construction,
 * which the public constructor takes from the HTTP session. Nodes are addressed by hash, and
 * parent and child wiring goes through adapters from the table adapter factory. Several methods
 * return quietly on an unknown hash instead of failing.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using Autofac;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Utils.Lic;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Pelrobex.IManWebUI.Design
{
    /// <summary>
    /// Compatibility mode runs each WCF call with the ASP.NET HTTP context, and exception details
    /// are sent to the client inside faults.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class JobDefinitionDiagrammingService : IJobDefinitionDiagrammingService {
        /// <summary>
        /// Shared by all calls on this instance and never replaced.
        /// </summary>
        private readonly JobDefinition.JobDefinition _jobDef;
        /// <summary>
        /// Null when the internal constructor is used, in which case DeleteNodes skips the
        /// disassociate command.
        /// </summary>
        private readonly IMediator? _mediator;
        private readonly TableAdapterFactory _tableAdapterFactory;

        public JobDefinitionDiagrammingService(IMediator mediator, TableAdapterFactory tableAdapterFactory)
        {
            _jobDef = HttpSessionHelper.JobDefinition;
            _mediator = mediator;
            _tableAdapterFactory = tableAdapterFactory;
        }

        /// <summary>
        /// Leaves the mediator and the adapter factory unset, so methods that go through the
        /// factory need the public constructor.
        /// </summary>
        internal JobDefinitionDiagrammingService(JobDefinition.JobDefinition jobDef)
        {
            _jobDef = jobDef;
        }

        /// <summary>
        /// Gives the client a fresh hash that it can later pass to AddNode as the new node's hash.
        /// </summary>
        public string GenerateNodeHash() {
            return _jobDef.GenerateHash();
        }

        /// <summary>
        /// Same as AddNode, except that the hash is generated here rather than by the client.
        /// </summary>
        public string AddEntryNode(string parentNodeHash, TransformTypes tfmType, int subType, string connectorAssembly, int x, int y) {
            return AddNodeInternal(parentNodeHash, _jobDef.GenerateHash(), tfmType, subType, connectorAssembly, x, y);
        }

        public string AddNode(string parentNodeHash, string nodeHash, TransformTypes tfmType, int subType, string connectorAssembly, int x, int y) {
            return AddNodeInternal(parentNodeHash, nodeHash, tfmType, subType, connectorAssembly, x, y);
        }

        /// <summary>
        /// An unknown hash is ignored, so a move of a deleted node does nothing.
        /// </summary>
        public void ChangePosition(string nodeHash, int x, int y) {
            if (!_jobDef.HasTransformByHash(nodeHash))
                return;

            TransformDefinition tfmDef = _jobDef.TransformDefinitionByHash(nodeHash);
            SetNodePosition(tfmDef, x, y);
        }

        /// <summary>
        /// The first hash becomes the parent and the second the child; if either is unknown the
        /// reply still reports IsOK true, and failures come back inside the JSON instead of being
        /// thrown.
        /// </summary>
        public string ConnectNode(string nodeHashOne, string nodeHashTwo) {
            try {
                if (!_jobDef.HasTransformByHash(nodeHashOne)
                        || !_jobDef.HasTransformByHash(nodeHashTwo))
                    return JSONConverter.SerializeObject(new ConnectNodesResponse() { IsOK = true });

                TransformDefinition parent = _jobDef.TransformDefinitionByHash(nodeHashOne);
                TransformDefinition child = _jobDef.TransformDefinitionByHash(nodeHashTwo);

                _tableAdapterFactory.Get(child).TryConnectParent(parent, _tableAdapterFactory, false);

                return JSONConverter.SerializeObject(new ConnectNodesResponse() { IsOK = true });
            } catch (Exception ex) {
                return JSONConverter.SerializeObject(new ConnectNodesResponse() { IsOK = false, Exception = ex });
            }
        }

        /// <summary>
        /// Each hash may name an annotation or a transform, and annotations are checked first. For
        /// a transform, its children lose their parent link before the transform is removed, so no
        /// child points at a deleted node. Commands are awaited one at a time, in hash order.
        /// </summary>
        public async Task DeleteNodes(string[] nodeHashes) {
            foreach (var hash in nodeHashes) {
                if (_jobDef.Annotations[hash] != null) {
                    _jobDef.Annotations.Remove(hash);
                    continue;
                }

                if (!_jobDef.HasTransformByHash(hash))
                    continue;

                TransformDefinition tfmDef = _jobDef.TransformDefinitionByHash(hash);
                string transformId = tfmDef.TransformId;

                foreach (TransformDefinition childDef in _jobDef.TransformsByParent(transformId)) {
                    _tableAdapterFactory.Get(childDef).TryRemoveParent();
                }

                _jobDef.DeleteTransformByHash(hash);

                // The job is sent the DisassociateJobCommand only after an HTTP request reader
                // has been deleted. The transform is already gone from the job when the command is
                // sent.
                if (tfmDef.TransformType == TransformTypes.eRead
                        && tfmDef.TransformSubType == (int)eInputReaderType.eHttpRequestReader
                        && _mediator != null) {
                    await _mediator.Send(new DisassociateJobCommand(_jobDef.JobId));
                }
            }
        }

        /// <summary>
        /// For a transform that is not a reader the result is false, and the short-circuit means no
        /// adapter is fetched.
        /// </summary>
        public bool ReaderParentHasFields(string nodeHash) {
            var tfmDef = _jobDef.TransformDefinitionByHash(nodeHash);
            return tfmDef.TransformType == TransformTypes.eRead
                    && (_tableAdapterFactory.Get(tfmDef) as ReaderTransformAdapter).ParentHasFields();
        }

        public void RemoveConnection(string nodeHash) {
            if (!_jobDef.HasTransformByHash(nodeHash))
                return;

            var tfmDef = _jobDef.TransformDefinitionByHash(nodeHash);
            _tableAdapterFactory.Get(tfmDef).TryRemoveParent();
        }

        /// <summary>
        /// Acts as an upsert: an annotation is created under the given hash when none exists, and
        /// then every field is overwritten.
        /// </summary>
        public void UpdateAnnotation(string annotationHash, string content, decimal offsetX, decimal offsetY, int contentHeight, int contentWidth, int X, int Y, int height, int width, string colour) {
            Annotation annotation = _jobDef.Annotations[annotationHash];
            annotation ??= _jobDef.Annotations.Create(annotationHash);

            annotation.Content = content;
            annotation.OffsetX = offsetX;
            annotation.OffsetY = offsetY;
            annotation.ContentHeight = contentHeight;
            annotation.ContentWidth = contentWidth;
            annotation.X = X;
            annotation.Y = Y;
            annotation.Height = height;
            annotation.Width = width;
            annotation.Colour = colour;
        }

        /// <summary>
        /// Unknown hashes and any exception both give IsOK false; Comment is the transform's
        /// description option.
        /// </summary>
        public string GetNodeInfo(string nodeHash) {
            try {
                if (_jobDef.HasTransformByHash(nodeHash)) {
                    var tfmDef = _jobDef.TransformDefinitionByHash(nodeHash);

                    return JSONConverter.SerializeObject(new NodeDetails() {
                        IsOK = true,
                        TransformHash = nodeHash,
                        TransformId = tfmDef.TransformId,
                        Comment = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
                    });
                }

                return JSONConverter.SerializeObject(new NodeDetails() { IsOK = false });
            } catch (Exception) {
                return JSONConverter.SerializeObject(new NodeDetails() { IsOK = false });
            }
        }

        /// <summary>
        /// If the parent hash is unknown the node is created with no parent. On a license
        /// restriction, the transform that was already created is deleted and the exception is
        /// rethrown, so the job keeps no half-added node.
        /// </summary>
        private string AddNodeInternal(string parentNodeHash, string nodeHash, TransformTypes tfmType, int subType, string connectorAssembly, int x, int y) {
            TransformDefinition? tfmDef = null;

            try {
                TransformDefinition? parentDef = _jobDef.HasTransformByHash(parentNodeHash) ? _jobDef.TransformDefinitionByHash(parentNodeHash) : null;
                tfmDef = _jobDef.CreateTransform(parentDef, nodeHash, tfmType, subType, connectorAssembly);
                SetNodePosition(tfmDef, x, y);

                return JSONConverter.SerializeObject(new NodeDetails() {
                    IsOK = true,
                    TransformHash = tfmDef.HashCode,
                    TransformId = tfmDef.TransformId,
                    Comment = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
                });
            } catch (LicenseRestrictionException) {
                _jobDef.DeleteTransformByHash(tfmDef.HashCode);
                throw;
            }
        }

        /// <summary>
        /// y is stored as the top and x as the left attribute, both as strings; for example x=120,
        /// y=40 gives left "120" and top "40".
        /// </summary>
        private void SetNodePosition(TransformDefinition tfmDef, int x, int y) {
            tfmDef.SetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP, y.ToString());
            tfmDef.SetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT, x.ToString());
        }
    }
}
