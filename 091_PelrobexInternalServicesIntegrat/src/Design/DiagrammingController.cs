/*
 * Serves HTTP POST endpoints under integration-api/diagramming that edit the diagram of the
 * currently loaded job definition: adding, positioning, connecting, disconnecting and deleting
 * transform nodes, and editing annotations. The job definition is read once in the constructor,
 * and every endpoint calls RequireLoadedJobDefinition before touching it. Nodes and annotations
 * are addressed by hash strings, and most endpoints test HasTransformByHash before fetching a
 * transform. Table adapters from the factory carry the parent-child connection logic. Only the two
 * add endpoints call AutoSaveDefinition; the other endpoints change the in-memory definition
 * without saving it here.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.Diagramming;
using Pelrobex.Resources;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Integration.Design
{
    /// <summary>
    /// Controller for Integration diagramming actions
    /// </summary>
    [Route("integration-api/diagramming")]
    public class DiagrammingController : LoadedDefinitionControllerBase
    {
        /// <summary>
        /// Marker value: only when both X and Y equal this does ResolveSentinelPosition replace the
        /// requested position with a computed one.
        /// </summary>
        private const int SENTINEL_COORD = -1;
        /// <summary>
        /// Position given to a sentinel-positioned node that has no parent.
        /// </summary>
        private const int BASE_NODE_X = 100;
        private const int BASE_NODE_Y = 200;
        /// <summary>
        /// Offsets for a sentinel-positioned child: it goes one step right of its parent and one
        /// sibling step down per existing child, e.g. parent at (300, 150) with 2 children gives
        /// (500, 350).
        /// </summary>
        private const int CHILD_X_SPACING = 200;
        private const int SIBLING_Y_SPACING = 100;
        /// <summary>
        /// A read transform with this subtype counts as a listening reader in DeleteNodes, which
        /// triggers a DisassociateJobCommand.
        /// </summary>
        private const int LISTENER_SUBTYPE = 13;
        private const string NO_INTEGRATION_LOADED_MESSAGE = "No integration is currently loaded.";
        /// <summary>
        /// Placeholders are filled with the enum's numeric value, its name and the subtype, in that
        /// order.
        /// </summary>
        private const string UNKNOWN_TRANSFORM_TYPE_MESSAGE =
            "Unknown transform type {0} ({1}) with subType {2}. Check the transform type and subType are a valid pair.";

        /// <summary>
        /// Captured once at construction and may be null when nothing is loaded;
        /// RequireLoadedJobDefinition guards every use.
        /// </summary>
        private readonly JobDefinition.JobDefinition _jobDef;
        private readonly IMediator _mediator;
        private readonly TableAdapterFactory _tableAdapterFactory;
        private readonly LoadIOControllerAdapter _loadIOControllerAdapter;

        /// <summary>
        /// constructor injecting the model services and the loaded-definition seams the base holds.
        /// </summary>
        /// <param name="mediator"></param>
        /// <param name="tableAdapterFactory"></param>
        /// <param name="loadIOControllerAdapter"></param>
        /// <param name="loadedJobDefinitionManager"></param>
        /// <param name="jobDefinitionLoader"></param>
        public DiagrammingController(IMediator mediator, TableAdapterFactory tableAdapterFactory,
            LoadIOControllerAdapter loadIOControllerAdapter, ILoadedJobDefinitionManager loadedJobDefinitionManager,
            IJobDefinitionLoader jobDefinitionLoader) : base(loadedJobDefinitionManager, jobDefinitionLoader)
        {
            // Reads the loaded state once, so this instance keeps working against the definition
            // that was loaded when it was built.
            _jobDef = loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            _mediator = mediator;
            _tableAdapterFactory = tableAdapterFactory;
            _loadIOControllerAdapter = loadIOControllerAdapter;
        }


        /// <summary>
        /// Compute the current node hash
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("generatenodehash")]
        public async Task<GetGenerateNodeHashResponse> GenerateNodeHash()
        {
            // Only computes a hash and creates nothing; a caller can pass it as NodeHash to
            // AddNode.
            RequireLoadedJobDefinition();
            return await Task.FromResult(new GetGenerateNodeHashResponse { NodeHash = _jobDef.GenerateHash() });
        }


        /// <summary>
        /// Add an entry node parented to the supplied parent hash. The hash for the node created is computed based on the current state of the job definition
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("addentrynode")]
        public async Task<NodeDetails> AddEntryNode([FromBody] AddEntryNodeRequest request)
        {
            RequireLoadedJobDefinition();

            // Unlike AddNode, the new node's hash is generated here rather than taken from the
            // request.
            var result = AddNodeInternal(request.ParentNodeHash, _jobDef.GenerateHash(), request.TransformType,
                request.SubType, request.ConnectorAssembly, request.X, request.Y);

            // Runs only if AddNodeInternal returned; when it throws, the rolled-back definition is
            // not saved.
            await _jobDefinitionLoader.AutoSaveDefinition(_jobDef);

            return result;
        }


        /// <summary>
        /// Add a new node to the diagram
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("addnode")]
        public async Task<NodeDetails> AddNode([FromBody] AddNodeRequest request)
        {
            RequireLoadedJobDefinition();

            var result = AddNodeInternal(request.ParentNodeHash, request.NodeHash, request.TransformType,
                request.SubType, request.ConnectorAssembly, request.X, request.Y);

            await _jobDefinitionLoader.AutoSaveDefinition(_jobDef);

            return result;
        }


        /// <summary>
        /// Change the position of a node within the diagram
        /// </summary>
        /// <param name="request"></param>
        [HttpPost]
        [Route("changeposition")]
        public async Task<GenericResult> ChangePosition([FromBody] ChangePositionRequest request)
        {
            RequireLoadedJobDefinition();
            // An unknown hash is treated as success and nothing changes.
            if (!_jobDef.HasTransformByHash(request.NodeHash))
            {
                return await Task.FromResult(new GenericResult { OK = true });
            }

            var tfmDef = _jobDef.TransformDefinitionByHash(request.NodeHash);

            // Stores the position as string attributes on the transform definition.
            SetNodePosition(tfmDef, request.X, request.Y);

            return await Task.FromResult(new GenericResult { OK = true });
        }


        /// <summary>
        /// Connect a node to its parent
        /// </summary>
        /// <param name="request"></param>
        [HttpPost]
        [Route("connectnode")]
        public async Task<ConnectNodesResponse> ConnectNode([FromBody] ConnectNodeRequest request)
        {
            RequireLoadedJobDefinition();

            try
            {
                // If either node is missing, the call reports success with no child hashes and
                // connects nothing.
                if (!_jobDef.HasTransformByHash(request.NodeHashOne) ||
                    !_jobDef.HasTransformByHash(request.NodeHashTwo))
                {
                    return await Task.FromResult(new ConnectNodesResponse { IsOK = true, ChildHashes = [] });
                }

                var parent = _jobDef.TransformDefinitionByHash(request.NodeHashOne);
                var child = _jobDef.TransformDefinitionByHash(request.NodeHashTwo);

                // NodeHashOne is the parent and NodeHashTwo the child; the child's adapter makes
                // the link, and the two confirmation flags let it add missing fields or remove
                // extra fields instead of raising the confirmation exception.
                _tableAdapterFactory.Get(child)
                    .TryConnectParent(parent, _tableAdapterFactory, request.ConfirmAddMissingFields,
                        request.ConfirmRemoveExtraFields);

                // The parent's descendants after connecting are returned so the caller can refresh
                // the affected nodes.
                var descendantHashes = parent.DescendentTransformHashes();

                return await Task.FromResult(new ConnectNodesResponse
                    { IsOK = true, ChildHashes = descendantHashes.ToArray() });
            }
            catch (JobDefinitionFieldConfirmationRequiredException confirmEx)
            {
                // Confirmation is reported as a distinct outcome: each missing field is listed as
                // "childRecordId.parentFieldName" and each extra field as
                // "childRecordId.childFieldName".
                return await Task.FromResult(new ConnectNodesResponse
                {
                    IsOK = false,
                    NeedsConfirmation = true,
                    Error = new ConnectNodeError
                    {
                        Message = confirmEx.Message,
                        MissingFieldMessages = confirmEx.AddableMissing
                            .Select(f => f.ChildRecordId + "." + f.ParentFieldName).ToArray(),
                        ExtraFieldMessages = confirmEx.RemovableExtras
                            .Select(f => f.ChildRecordId + "." + f.ChildFieldName).ToArray()
                    }
                });
            }
            catch (JobDefinitionAggregateException aggex)
            {
                // This specific catch must stay ahead of the general Exception catch below, or it
                // would never be reached.
                return await Task.FromResult(new ConnectNodesResponse
                {
                    IsOK = false,
                    Error = new ConnectNodeError
                    {
                        Message = aggex.Message,
                        InnerMessages = aggex.InnerExceptions.Select(e => e.Message).ToArray()
                    }
                });
            }
            catch (Exception e)
            {
                // Any other failure becomes IsOK false with just the top-level message.
                return await Task.FromResult(new ConnectNodesResponse
                {
                    IsOK = false,
                    Error = new ConnectNodeError { Message = e.Message, InnerMessages = [] }
                });
            }
        }


        /// <summary>
        /// Delete specified nodes.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("deletenodes")]
        public async Task<GenericResult> DeleteNodes([FromBody] DeleteNodesRequest request)
        {
            RequireLoadedJobDefinition();

            // Each hash is handled on its own and may name either an annotation or a transform.
            for (int i = 0; i < request.NodeHashes.Length; i++)
            {
                var hash = request.NodeHashes[i];

                // Annotations are checked first; a hash matching an annotation removes it and
                // skips the transform lookup.
                if (_jobDef.Annotations[hash] != null)
                {
                    _jobDef.Annotations.Remove(hash);
                    continue;
                }

                // Hashes matching neither an annotation nor a transform are ignored.
                if (!_jobDef.HasTransformByHash(hash))
                    continue;

                var tfmDef = _jobDef.TransformDefinitionByHash(hash);
                // The id is kept because children are found by parent id, not by hash.
                string transformId = tfmDef.TransformId;

                // First unwind all connections

                var childDefs = _jobDef.TransformsByParent(transformId);

                // Children are detached before the node is deleted so none is left linked to a
                // removed parent.
                foreach (var child in childDefs)
                {
                    _tableAdapterFactory.Get(child).TryRemoveParent();
                }

                // Remove monitor and min-date tables
                MonitorSupport.Set(tfmDef, _loadIOControllerAdapter, false);
                ReadStateSupport.Discard(tfmDef, _loadIOControllerAdapter);
                // Now delete the node

                _jobDef.DeleteTransformByHash(hash);
                // Now check to see if it is a listening reader, if so, remove the association
                bool isListenerTransform = tfmDef.TransformType == TransformTypes.eRead &&
                                           tfmDef.TransformSubType == LISTENER_SUBTYPE;

                // tfmDef is still held after deletion, so its type can be checked; with no
                // mediator the disassociation is skipped.
                if (isListenerTransform && _mediator != null)
                {
                    // detach the job from the process that's currently running 
                    await _mediator.Send(new DisassociateJobCommand(_jobDef.JobId));
                }
            }

            // Reports success regardless of how many hashes matched.
            return await Task.FromResult(new GenericResult { OK = true });
        }


        /// <summary>
        /// Check whether the parent of the selected reader transform has been assigned fields
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("readerparenthasfields")]
        public async Task<ReaderParentHasFieldsReesult> ReaderParentHasFields(
            [FromBody] ReaderParentHasFieldsRequest request)
        {
            RequireLoadedJobDefinition();

            // Unlike the other endpoints, this one looks the transform up without first testing
            // HasTransformByHash.
            var tfmDef = _jobDef.TransformDefinitionByHash(request.NodeHash);
            var result = new ReaderParentHasFieldsReesult();

            // The && short-circuits, so the adapter cast and ParentHasFields run only for read
            // transforms; any other type yields false.
            result.HasFields = tfmDef.TransformType == TransformTypes.eRead &&
                (_tableAdapterFactory.Get(tfmDef) as ReaderTransformAdapter).ParentHasFields();

            return await Task.FromResult(result);
        }


        /// <summary>
        /// Remove the connection to the supplied node
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("removeconnection")]
        public async Task<DisconnectNodesResponse> RemoveConnection([FromBody] RemoveConnectionRequest request)
        {
            RequireLoadedJobDefinition();

            if (!_jobDef.HasTransformByHash(request.NodeHash))
            {
                return new DisconnectNodesResponse { IsOK = true, ChildHashes = [] };
            }

            var tfmDef = _jobDef.TransformDefinitionByHash(request.NodeHash);
            // Union puts the node itself first, followed by its descendants with duplicates
            // removed, e.g. node A with descendants B and C gives [A, B, C].
            string[] childHashes = new[] { request.NodeHash }.Union(tfmDef.DescendentTransformHashes()).ToArray();
            var tableAdapter = _tableAdapterFactory.Get(tfmDef);

            // Removes only this node's link to its parent; its own children stay attached to it.
            tableAdapter.TryRemoveParent();

            return await Task.FromResult(
                new DisconnectNodesResponse { IsOK = true, ChildHashes = childHashes });
        }


        /// <summary>
        /// Update an annotation
        /// </summary>
        /// <param name="request"></param>
        [HttpPost]
        [Route("updateannotation")]
        public async Task<GenericResult> UpdateAnnotation([FromBody] UpdateAnnotationRequest request)
        {
            RequireLoadedJobDefinition();
            // Acts as an upsert: it edits the annotation with this hash or creates one with that
            // hash.
            var anno = _jobDef.Annotations[request.AnnotationHash] ??
                       _jobDef.Annotations.Create(request.AnnotationHash);

            // Every property is overwritten from the request, so omitted values replace the stored
            // ones.
            anno.Content = request.Content;
            anno.OffsetX = request.OffsetX;
            anno.OffsetY = request.OffsetY;
            anno.ContentHeight = request.ContentHeight;
            anno.ContentWidth = request.ContentWidth;
            anno.X = request.X;
            anno.Y = request.Y;
            anno.Height = request.Height;
            anno.Width = request.Width;
            anno.Colour = request.Colour;

            return await Task.FromResult(new GenericResult { OK = true });
        }


        /// <summary>
        /// Information for a specified node, returning description and transform id
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("getnodeinfo")]
        public async Task<NodeDetails> GetNodeInfo([FromBody] GetNodeInfoRequest request)
        {
            RequireLoadedJobDefinition();

            try
            {
                // A missing node gives IsOK false here, unlike ChangePosition, which reports
                // success for an unknown hash.
                if (_jobDef.HasTransformByHash(request.NodeHash))
                {
                    var tfmDef = _jobDef.TransformDefinitionByHash(request.NodeHash);

                    return await Task.FromResult(new NodeDetails
                    {
                        IsOK = true, TransformHash = request.NodeHash, TransformId = tfmDef.TransformId,
                        Comment = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
                    });
                }
                else
                {
                    return await Task.FromResult(new NodeDetails { IsOK = false });
                }
            }
            catch (Exception)
            {
                // Any exception while reading the node is reported as IsOK false rather than
                // thrown.
                return await Task.FromResult(new NodeDetails { IsOK = false });
            }
        }

        /// <summary>
        /// Shared by both add endpoints: validates the type pair, resolves the parent, fills in a
        /// sentinel position, creates the transform and sets its position, deleting any partly
        /// created node if a step fails.
        /// </summary>
        private NodeDetails AddNodeInternal(string parentNodeHash, string nodeHash,
            TransformTypes tfmType, int subType, string connectorAssembly, int x, int y)
        {
            // Called before the try block, so an unknown type is rejected before anything is
            // created and no rollback runs.
            RequireKnownTransformType(tfmType, subType);

            try
            {
                // A parent hash that matches no transform is treated as no parent, so the node is
                // created without one instead of failing.
                TransformDefinition parentTfmDef = _jobDef.HasTransformByHash(parentNodeHash)
                    ? _jobDef.TransformDefinitionByHash(parentNodeHash)
                    : null;
                // Must run before CreateTransform so the parent's child count does not yet include
                // the new node.
                ResolveSentinelPosition(parentTfmDef, ref x, ref y);

                TransformDefinition tfmDef =
                    _jobDef.CreateTransform(parentTfmDef, nodeHash, tfmType, subType, connectorAssembly);

                SetNodePosition(tfmDef, x, y);

                return new NodeDetails
                {
                    IsOK = true, TransformHash = tfmDef.HashCode, TransformId = tfmDef.TransformId,
                    Comment = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
                };
            }
            catch (Exception)
            {
                // Rollback: removes a node already created under the requested hash before the
                // exception is rethrown.
                if (_jobDef.HasTransformByHash(nodeHash))
                {
                    _jobDef.DeleteTransformByHash(nodeHash);
                }

                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        private void RequireKnownTransformType(TransformTypes tfmType, int subType)
        {
            // A null setup means the type and subtype do not form a recognised pair.
            var setup = new TransformSetupFactory().CreateTransformSetup(tfmType, subType);

            if (setup == null)
            {
                // The message includes both the numeric value and the name of the transform type.
                throw BadRequestException(string.Format(
                    UNKNOWN_TRANSFORM_TYPE_MESSAGE,
                    (int)tfmType, tfmType, subType));
            }
        }

        private void RequireLoadedJobDefinition()
        {
            // Null when no definition was loaded at the time this controller was constructed.
            if (_jobDef == null)
            {
                throw BadRequestException(NO_INTEGRATION_LOADED_MESSAGE);
            }
        }

        private void SetNodePosition(TransformDefinition tfmDef, int x, int y)
        {
            // Y is stored as the top attribute and X as the left; ResolveSentinelPosition reads
            // them back with Convert.ToInt32.
            tfmDef.SetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP, y.ToString());
            tfmDef.SetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT, x.ToString());
        }

        private void ResolveSentinelPosition(TransformDefinition parentTfmDef, ref int x, ref int y)
        {
            // Both coordinates must be the sentinel; a request such as (-1, 50) is kept as given.
            if (!(x == SENTINEL_COORD && y == SENTINEL_COORD))
            {
                return;
            }

            // A node without a parent goes to the fixed base position (100, 200).
            if (parentTfmDef == null)
            {
                x = BASE_NODE_X;
                y = BASE_NODE_Y;
                return;
            }

            // Convert.ToInt32 returns 0 for a null attribute and throws FormatException for
            // non-numeric text, which AddNodeInternal then rethrows.
            int parentX = Convert.ToInt32(parentTfmDef.GetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT));
            int parentY = Convert.ToInt32(parentTfmDef.GetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP));
            // This count excludes the node being added, so the first child gets index 0 and lines
            // up with its parent's Y.
            int childIndex = parentTfmDef.ChildrenTransforms.Count;

            x = parentX + CHILD_X_SPACING;
            // Example: parent at (100, 200) with one existing child gives (300, 300).
            y = parentY + childIndex * SIBLING_Y_SPACING;
        }
    }
}
