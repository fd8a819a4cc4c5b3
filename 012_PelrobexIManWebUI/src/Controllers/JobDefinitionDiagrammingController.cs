/*
 * Exposes POST endpoints under api/diagramming that let a diagram editor change the currently
 * loaded job definition: adding, moving, connecting, disconnecting and deleting transform nodes,
 * editing annotations and reading node details. Nodes are addressed by hash, and each action looks
 * the hash up in the job definition taken at construction and changes it in place. Parent links
 * are changed through the adapter that TableAdapterFactory returns for a transform. Responses are
 * built synchronously and wrapped in completed tasks; deleting an HTTP request reader is the one
 * case that awaits real work, a MediatR command.
 */
using MediatR;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.Diagramming;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Lic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using TransformTypes = Pelrobex.Resources.TransformTypes;

#pragma warning disable 1591

namespace Pelrobex.IManWebUI.Controllers
{
    [RoutePrefix("api/diagramming")]
    public class JobDefinitionDiagrammingController : ApiController
    {
        /// <summary>
        /// Captured once in the constructor from the loaded state; every endpoint of this instance
        /// reads and changes this same object.
        /// </summary>
        private readonly JobDefinition.JobDefinition _jobDef;
        private readonly IMediator _mediator;
        /// <summary>
        /// Supplies the per-transform adapter used to connect and disconnect parents; it is also
        /// passed into TryConnectParent itself.
        /// </summary>
        private readonly TableAdapterFactory _tableAdapterFactory;

        public JobDefinitionDiagrammingController(IMediator mediator, TableAdapterFactory tableAdapterFactory, ILoadedJobDefinitionManager loadedJobDefinitionManager)
        {
            _jobDef = loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            _mediator = mediator;
            _tableAdapterFactory = tableAdapterFactory;
        }

        [HttpPost]
        [Route("generatenodehash")]
        public async Task<GetGenerateNodeHashResponse> GenerateNodeHash()
        {
            // Only returns a fresh hash and adds nothing to the job definition; the hash can then
            // be sent as NodeHash to addnode.
            return await Task.FromResult(new GetGenerateNodeHashResponse()
            {
                NodeHash = _jobDef.GenerateHash()
            });
        }

        [HttpPost]
        [Route("addentrynode")]
        public async Task<NodeDetails> AddEntryNode([FromBody] AddEntryNodeRequest request)
        {
            // Differs from AddNode only in that the server generates the new node's hash instead
            // of taking it from the request.
            return await Task.FromResult(AddNodeInternal(request.ParentNodeHash, _jobDef.GenerateHash(), request.TransformType, request.SubType, request.ConnectorAssembly, request.X, request.Y));
        }

        [HttpPost]
        [Route("addnode")]
        public async Task<NodeDetails> AddNode([FromBody] AddNodeRequest request)
        {
            // Uses the caller's NodeHash as given; an unknown ParentNodeHash makes the node
            // parentless, see AddNodeInternal.
            return await Task.FromResult(AddNodeInternal(request.ParentNodeHash, request.NodeHash, request.TransformType, request.SubType, request.ConnectorAssembly, request.X, request.Y));
        }

        [HttpPost]
        [Route("changeposition")]
        public async Task<GenericResult> ChangePosition([FromBody] ChangePositionRequest request)
        {
            // An unknown hash is not treated as an error: the call reports OK and changes nothing.
            if (!_jobDef.HasTransformByHash(request.NodeHash))
                return await Task.FromResult(new GenericResult()
                {
                    OK = true
                });

            TransformDefinition nodeHash = _jobDef.TransformDefinitionByHash(request.NodeHash);
            SetNodePosition(nodeHash, request.X, request.Y);
            return await Task.FromResult(new GenericResult()
            {
                OK = true
            });
        }

        [HttpPost]
        [Route("connectnode")]
        public async Task<ConnectNodesResponse> ConnectNode([FromBody] ConnectNodeRequest request)
        {
            try
            {
                // If either node is missing, the call reports success with no child hashes and
                // changes nothing.
                if (!_jobDef.HasTransformByHash(request.NodeHashOne) || !_jobDef.HasTransformByHash(request.NodeHashTwo))
                    return await Task.FromResult(new ConnectNodesResponse()
                    {
                        IsOK = true,
                        ChildHashes = Array.Empty<string>()
                    });

                TransformDefinition definitionByHash1 = _jobDef.TransformDefinitionByHash(request.NodeHashOne);
                TransformDefinition definitionByHash2 = _jobDef.TransformDefinitionByHash(request.NodeHashTwo);
                // NodeHashTwo is the child: its adapter attaches it under NodeHashOne. The two
                // confirm flags are forwarded, so a call that ended in NeedsConfirmation can be
                // sent again with the user's answers.
                _tableAdapterFactory.Get(definitionByHash2).TryConnectParent(definitionByHash1, _tableAdapterFactory, request.ConfirmAddMissingFields, request.ConfirmRemoveExtraFields);
                // Hashes below the parent after the connect, returned so the client can redraw the
                // affected nodes.
                List<string> strList = definitionByHash1.DescendentTransformHashes();
                return await Task.FromResult(new ConnectNodesResponse()
                {
                    IsOK = true,
                    ChildHashes = strList.ToArray()
                });
            }
            catch (JobDefinitionFieldConfirmationRequiredException ex)
            {
                // Each field becomes record id, a dot, then field name; for example, ChildRecordId
                // r1 with ParentFieldName Name gives r1.Name. Missing fields use the parent field
                // name and extras use the child field name.
                string[]? array = ex.AddableMissing.Select(f => $"{f.ChildRecordId}.{f.ParentFieldName}").ToArray();
                string[]? missingFieldMessages = array;
                array = ex.RemovableExtras.Select(f => $"{f.ChildRecordId}.{f.ChildFieldName}").ToArray();
                // This is the only branch that sets NeedsConfirmation; the two lists carry the
                // missing and extra fields the user is asked about.
                return await Task.FromResult(new ConnectNodesResponse()
                {
                    IsOK = false,
                    NeedsConfirmation = true,
                    Error = new ConnectNodeError()
                    {
                        Message = ex.Message,
                        MissingFieldMessages = missingFieldMessages,
                        ExtraFieldMessages = array
                    }
                });
            }
            catch (JobDefinitionAggregateException ex)
            {
                // Every inner exception is reduced to its message, so the client sees each failure
                // and not only the aggregate's summary.
                string[]? array = ex.InnerExceptions.Select(e => e.Message).ToArray();
                return await Task.FromResult(new ConnectNodesResponse()
                {
                    IsOK = false,
                    Error = new ConnectNodeError()
                    {
                        Message = ex.Message,
                        InnerMessages = array
                    }
                });
            }
            catch (Exception ex)
            {
                // Any other failure is reported in the response instead of being thrown, with an
                // empty InnerMessages array.
                return await Task.FromResult(new ConnectNodesResponse()
                {
                    IsOK = false,
                    Error = new ConnectNodeError()
                    {
                        Message = ex.Message,
                        InnerMessages = Array.Empty<string>()
                    }
                });
            }
        }

        [HttpPost]
        [Route("deletenodes")]
        public async Task<GenericResult> DeleteNodes([FromBody] DeleteNodesRequest request)
        {
            // A hash may name an annotation or a transform. Annotations are checked first, and a
            // hash that matches neither is skipped without error.
            for (int index = 0; index < request.NodeHashes.Length; ++index)
            {
                string nodeHash = request.NodeHashes[index];
                if (_jobDef.Annotations[nodeHash] != null)
                    _jobDef.Annotations.Remove(nodeHash);
                else if (_jobDef.HasTransformByHash(nodeHash))
                {
                    TransformDefinition transformDefinition = _jobDef.TransformDefinitionByHash(nodeHash);
                    string transformId = transformDefinition.TransformId;
                    // Each transform whose parent is this one is detached through its own adapter
                    // before this node is deleted.
                    foreach (var transform in _jobDef.TransformsByParent(transformId))
                    {
                        _tableAdapterFactory.Get(transform).TryRemoveParent();
                    }

                    _jobDef.DeleteTransformByHash(nodeHash);
                    // Deleting an HTTP request reader also sends DisassociateJobCommand for this
                    // job; the command is skipped when no mediator was injected.
                    if (transformDefinition.TransformType == TransformTypes.eRead && transformDefinition.TransformSubType == (int)eInputReaderType.eHttpRequestReader && _mediator != null)
                        await _mediator.Send(new DisassociateJobCommand(_jobDef.JobId));
                }
            }

            return await Task.FromResult(new GenericResult()
            {
                OK = true
            });
        }


        [HttpPost]
        [Route("readerparenthasfields")]
        public async Task<ReaderParentHasFieldsReesult> ReaderParentHasFields([FromBody] ReaderParentHasFieldsRequest request)
        {
            // The && below reads the adapter only for reader transforms, so any other transform
            // type gives HasFields false.
            TransformDefinition nodeHash = _jobDef.TransformDefinitionByHash(request.NodeHash);

            return await Task.FromResult(new ReaderParentHasFieldsReesult
            {
                HasFields = nodeHash.TransformType == TransformTypes.eRead &&
                            (_tableAdapterFactory.Get(nodeHash) as ReaderTransformAdapter).ParentHasFields()
            });


        }

        [HttpPost]
        [Route("removeconnection")]
        public async Task<DisconnectNodesResponse> RemoveConnection([FromBody] RemoveConnectionRequest request)
        {
            // A missing node counts as success, with no affected hashes.
            if (!_jobDef.HasTransformByHash(request.NodeHash))
                return new DisconnectNodesResponse()
                {
                    IsOK = true,
                    ChildHashes = Array.Empty<string>()
                };
            TransformDefinition nodeHash = _jobDef.TransformDefinitionByHash(request.NodeHash);
            // The node's own hash comes first, followed by its descendants; Union drops any
            // duplicates. The client receives these as the nodes touched by the disconnect.
            var relatedTransformHashes = new[] { request.NodeHash }.Union(nodeHash.DescendentTransformHashes()).ToArray();
            // Detaches this node from its parent through the node's own adapter.
            _tableAdapterFactory.Get(nodeHash).TryRemoveParent();
            return await Task.FromResult(new DisconnectNodesResponse()
            {
                IsOK = true,
                ChildHashes = relatedTransformHashes
            });
        }

        [HttpPost]
        [Route("updateannotation")]
        public async Task<GenericResult> UpdateAnnotation([FromBody] UpdateAnnotationRequest request)
        {
            // Works as an upsert: a hash with no annotation gets a new one created under that
            // hash.
            var annotation = _jobDef.Annotations[request.AnnotationHash] ?? _jobDef.Annotations.Create(request.AnnotationHash);

            // All ten properties are replaced from the request; none keeps its earlier value.
            annotation.Content = request.Content;
            annotation.OffsetX = request.OffsetX;
            annotation.OffsetY = request.OffsetY;
            annotation.ContentHeight = request.ContentHeight;
            annotation.ContentWidth = request.ContentWidth;
            annotation.X = request.X;
            annotation.Y = request.Y;
            annotation.Height = request.Height;
            annotation.Width = request.Width;
            annotation.Colour = request.Colour;

            return await Task.FromResult(new GenericResult()
            {
                OK = true
            });
        }

        [HttpPost]
        [Route("getnodeinfo")]
        public async Task<NodeDetails> GetNodeInfo([FromBody] GetNodeInfoRequest request)
        {
            try
            {
                // An unknown hash and any exception both produce IsOK false with no other fields
                // set.
                if (_jobDef.HasTransformByHash(request.NodeHash))
                {
                    TransformDefinition tfmDef = _jobDef.TransformDefinitionByHash(request.NodeHash);
                    return await Task.FromResult(new NodeDetails()
                    {
                        IsOK = true,
                        TransformHash = request.NodeHash,
                        TransformId = tfmDef.TransformId,
                        Comment = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
                    });
                }
                return await Task.FromResult(new NodeDetails()
                {
                    IsOK = false
                });
            }
            catch (Exception)
            {
                return await Task.FromResult(new NodeDetails()
                {
                    IsOK = false
                });
            }
        }

        /// <summary>
        /// Shared by both add endpoints: resolves the parent, creates the transform under it and
        /// stores the transform's position.
        /// </summary>
        private NodeDetails AddNodeInternal(string parentNodeHash, string nodeHash, TransformTypes tfmType, int subType, string connectorAssembly, int x, int y)
        {
            TransformDefinition transformDefinition = null;
            try
            {
                // A parent hash that is not found gives a null parent, so the transform is created
                // without one.
                TransformDefinition byHash = _jobDef.HasTransformByHash(parentNodeHash)
                    ? _jobDef.TransformDefinitionByHash(parentNodeHash)
                    : null;
                transformDefinition = _jobDef.CreateTransform(byHash, nodeHash, tfmType, subType, connectorAssembly);
                SetNodePosition(transformDefinition, x, y);
                return new NodeDetails()
                {
                    IsOK = true,
                    TransformHash = transformDefinition.HashCode,
                    TransformId = transformDefinition.TransformId,
                    Comment = transformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
                };
            }
            catch (LicenseRestrictionException)
            {
                // transformDefinition is set only after CreateTransform returns, so cleanup covers
                // a licence failure raised after creation, for example in SetNodePosition. If
                // CreateTransform itself throws, there is nothing to delete. The exception is
                // rethrown either way, and other exception types pass through without cleanup.
                if (transformDefinition != null)
                    _jobDef.DeleteTransformByHash(transformDefinition.HashCode);
                throw;
            }
        }

        /// <summary>
        /// Stores y as the top attribute and x as the left attribute, as decimal strings; for
        /// example, x 120 and y 40 give left 120 and top 40.
        /// </summary>
        private void SetNodePosition(TransformDefinition tfmDef, int x, int y)
        {
            tfmDef.SetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP, y.ToString());
            tfmDef.SetAttribute(GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT, x.ToString());
        }
    }
}
#pragma warning restore 1591
