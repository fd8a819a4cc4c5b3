/*
 * Converts between a job definition's transform definitions and a Syncfusion diagram model.
 * CreateDiagram builds one bitmap node per transform, keyed by its hash, then draws a connector
 * from each parent to its child, recording problems as DiagramSerializerException entries in a
 * caller's list instead of throwing. SaveDiagram walks the model back and writes each non-line
 * node's rounded position into the matching transform's top and left attributes. NodeTag is what
 * links a node to its transform: its NodeHashCode must equal the transform definition's hash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Web.UI.WebControls.Diagram;
using Pelrobex.IManWebUI.Resources;
using System.Web;

namespace Pelrobex.IManWebUI {
	[Serializable()]
	public class NodeTag : ICloneable {
		public NodeTag(bool isUnknown) {
			UnknownTransform = isUnknown;
		}

		public NodeTag(TransformTypes tfmType,
			string nodeHash) {
			TransformType = tfmType;
			NodeHashCode = nodeHash;
		}

		public NodeTag(TransformTypes tfmType,
			string nodeHash,
			string assembly) {
			TransformType = tfmType;
			NodeHashCode = nodeHash;
			AssemblyName = assembly;
		}

		public NodeTag(TransformTypes tfmType,
			string nodeHash,
			int subType) {
			TransformType = tfmType;
			TransformSubType = subType;
			NodeHashCode = nodeHash;
		}

		public NodeTag(TransformTypes tfmType,
			string nodeHash,
			int subType,
			string assembly) {
			TransformType = tfmType;
			TransformSubType = subType;
			NodeHashCode = nodeHash;
			AssemblyName = assembly;
		}

		public bool UnknownTransform { get; set; }

		public TransformTypes TransformType { get; set; }

		public int TransformSubType { get; set; }

		public string NodeHashCode { get; set; }

		public string AssemblyName { get; set; }

		/// <summary>
		/// Builds a new tag with all five values, so changing NodeHashCode on the copy leaves the
		/// source tag, such as a palette template's, untouched.
		/// </summary>
		public object Clone() {
			return new NodeTag(TransformType,
				NodeHashCode,
				TransformSubType,
				AssemblyName) {
					UnknownTransform = UnknownTransform
				};
		}

		/// <summary>
		/// The hash doubles as the tag's display text.
		/// </summary>
		public override string ToString() {
			return NodeHashCode;
		}
	}

	public class DiagramSerialiser {
		const string DESCRIPTION_LABEL = "Description:  ";
		const string TRANSFORM_LABEL = "TransformId: ";
		readonly PaletteUtil _paletteUtil;

		public DiagramSerialiser() {
			_paletteUtil = new PaletteUtil();
		}

		public void SaveDiagram(JobDefinition.JobDefinition jobDef, Model diagramModel) {
			foreach (Node node in diagramModel.Nodes) {
				if (!(node is Line)) {
					// A non-line node without a tag aborts the whole save, but positions already
					// written for earlier nodes stay written.
					if (node.Tag == null) {
						throw new Exception(Resources.Exceptions.DIAG_SER_INVALID_HASH);
					}

					string tfmHash = (node.Tag as NodeTag).NodeHashCode;

					SaveTransformPosition(jobDef, tfmHash, node);
				}
			}
		}

		/// <summary>
		/// A hash with no matching transform is ignored. Example: a pin point of (120.6, 45.4)
		/// writes top "45" and left "121".
		/// </summary>
		public static void SaveTransformPosition(JobDefinition.JobDefinition jobDefinition,
			string tfmDefHashCode,
			Node node) {
			if (jobDefinition.HasTransformByHash(tfmDefHashCode)) {
				var tfmDef = jobDefinition.TransformDefinitionByHash(tfmDefHashCode);
				tfmDef.SetAttribute(
					GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP,
					Math.Round(node.PinPoint.Y, 0).ToString());
				tfmDef.SetAttribute(
					GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT,
					Math.Round(node.PinPoint.X, 0).ToString());
			}
		}

		public void CreateDiagram(JobDefinition.JobDefinition jobDef,
			DiagramWebControl diagram,
			ArrayList exceptionList) {
			Model model = diagram.Model;

			// Keyed by transform hash so the second pass can find both ends of each parent-child
			// link.
			var nodes = new Dictionary<string, Node>();
			try {
				// Updates and events stay paused while nodes and lines are added, and the finally
				// block resumes them even when the build fails partway.
				model.BeginUpdate();
				model.EventSink.Pause();

				// First add nodes.
				foreach (TransformDefinition tfmDef in jobDef) {
					Node newNode = CreateNodeType(tfmDef);
					// A duplicate hash makes Add throw ArgumentException, which ends both passes;
					// nodes appended before it stay in the model.
					nodes.Add(tfmDef.HashCode, newNode);
					model.AppendChild(newNode);
				}

				// Second, connect nodes based on parent/child relationship.
				foreach (TransformDefinition tfmDef in jobDef) {
					string parID = tfmDef.ParentId;
					// Skip the root transform definitions.
					if (parID != string.Empty) {
						// Check if transform definition is valid.
						if (jobDef.HasTransform(parID)) {
							// ParentId holds a transform id, not a hash, so it is resolved to the
							// parent's hash before the node lookup.
							string parentHash = jobDef
								.TransformDefinition(parID).HashCode;
							string childHash = tfmDef.HashCode;

							ConnectNodes(
								nodes[parentHash],
								nodes[childHash],
								model);
						}
						else {
							// The child stays unconnected and the loop goes on to the next
							// transform.
							AddMessageToExceptionList(
								exceptionList,
								string.Format(
									Resources.Exceptions.DIAG_SER_PARENT_CHILD_TFM_MISMATCH_WARN,
									parID,
									tfmDef.TransformId));
						}
					}
				}
			}
			catch (ArgumentException) {
				AddMessageToExceptionList(exceptionList,
					Resources.Exceptions.DIAG_SER_DUP_TFM_HASH_ID);
			}
			catch (Exception ex) {
				// Any other failure is reported as its message rather than rethrown.
				AddMessageToExceptionList(exceptionList,
					ex.Message);
			}
			finally {
				model.EndUpdate();
				model.EventSink.Resume();
			}
		}

		/// <summary>
		/// Gathers the hashes of every tagged node, lines included, and draws 8-character random
		/// strings until one is not already in use.
		/// </summary>
		internal string GenerateUniqueNodeTag(Model transformDiagModel) {
			string hash = string.Empty;
			var currentTags = new List<string>();

			foreach (Node node in transformDiagModel.Nodes) {
				if (node.Tag != null) {
					currentTags.Add((node.Tag as NodeTag).NodeHashCode);
				}
			}

			do {
				hash = RandomUtils.RandomString(8, false);
			} while (currentTags.Contains(hash));

			return hash;
		}

		void ConnectNodes(Node parent, Node child, Model diagramModel) {
			// Lines get a tag too, with a fresh unique hash, so later calls that read tags from
			// every node find one.
			var line = new Line(_paletteUtil.GetConnectorFromPalette()) {
				Tag = new NodeTag(default(TransformTypes), 
					GenerateUniqueNodeTag(diagramModel))
			};
			diagramModel.SendToBack(line);
			// The tail end joins the parent and the head end joins the child.
			parent.CentralPort.TryConnect(line.TailEndPoint);
			child.CentralPort.TryConnect(line.HeadEndPoint);

			diagramModel.AppendChild(line);
		}

		Node CreateNodeType(TransformDefinition tfmDef) {
			if (tfmDef.TransformType == TransformTypes.eRead) {
				Convert.ToInt32(
					tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT));
			} else if (tfmDef.TransformType == TransformTypes.eWrite) {
				Convert.ToInt32(
					tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_WRITER_TYPE_OPT));
			} 

			var node = new BitmapNode(_paletteUtil.PaletteNodeByTransformType(tfmDef));

			// A missing or unparsable position falls back to 100; with no top attribute and left
			// "40", the pin point is (40, 100).
			float nodeTop;
			if (!float.TryParse(tfmDef.GetAttribute(
				GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_TOP), out nodeTop)) {
				nodeTop = 100;
			}
			float nodeLeft;
			if (!float.TryParse(tfmDef.GetAttribute(
				GlobalResources.XML_ATTR_TRANSFORM_DEFINITION_POS_LEFT), out nodeLeft)) {
				nodeLeft = 100;
			}
			node.PinPoint = new PointF(nodeLeft, nodeTop);
			node.Visible = true;

			string description = tfmDef.Options.GetProperty<string>(
				GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION);
			// The description line is added only when there is text, giving labels like
			// "TransformId: T1", newline, "Description:  load".
			if (!string.IsNullOrEmpty(description)) {
				description = Environment.NewLine + DESCRIPTION_LABEL + description;
			}
			// HTML-encoding the whole label turns, for example, a transform id "A<B" into
			// "A&lt;B".
			var visibleLabel = HttpUtility.HtmlEncode(
				TRANSFORM_LABEL + tfmDef.TransformId + description);
			node.Name = visibleLabel;

			// Expects the palette template's tag to be a NodeTag; the clone gets the transform's
			// hash so the template's own tag is not changed.
			var newTag = ((NodeTag)(node.Tag as NodeTag).Clone());
			newTag.NodeHashCode = tfmDef.HashCode;
			node.Tag = newTag;

			return node;
		}

		void AddMessageToExceptionList(ArrayList exceptionList, string message) {
			// A list that starts empty gets one general warning first, followed by each message in
			// the order reported.
			if (exceptionList.Count == 0) {
				exceptionList.Add(new DiagramSerializerException(Resources.Exceptions.DIAG_SER_WARNING_MSG));
			}

			exceptionList.Add(new DiagramSerializerException(message));
		}
	}

	/// <summary>
	/// Serializable so the exceptions collected in the list can be serialized with their message.
	/// </summary>
	[Serializable()]
	public class DiagramSerializerException : Exception, ISerializable {
		public DiagramSerializerException(string message) :
			base(message) {}

		public DiagramSerializerException(string message,
			Exception inner) :
			base(message, inner) {}

		protected DiagramSerializerException(SerializationInfo info,
			StreamingContext context) :
			base(info, context) {}

		/// <summary>
		/// Explicit interface implementation that only forwards to the base Exception data.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
		}
	}
}
