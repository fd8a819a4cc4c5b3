/*
 * Adapts an SDataIterator to the reader interfaces. The constructor sets process-wide TLS
 * protocols, initialises the per-system settings and builds the iterator from the transform
 * definition. Read, GetValues, MoveChild and MoveParent forward to the iterator, and the remaining
 * members return empty results or do nothing.
 */
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using System.Net;

namespace Pelrobex.Connectors.SageCRM
{
	public class SageCRMReaderInterop : IConnectorReader, IBaseReader
	{
		private IHierarchicalDataIterator _iterator;
		private ITransformAuditController _auditController;

		public SageCRMReaderInterop(TransformDefinition transformDef, bool testMode, SystemConnectorDTO system)
		{
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
			SystemSettings.Instance.Initialise(system.SystemId);
			// The transform definition also goes to the iterator, so child navigation builds its
			// XPath from each record's pluralName attribute.
			_iterator = new SDataIterator(transformDef, new SDataQueryGenerator(!testMode, transformDef), system);
		}

		#region IBaseReader Members

		public void Initialise(ITransformAuditController auditController)
		{
			_auditController = auditController;
		}

		public System.Collections.Generic.List<string> ConnectorFields
		{
			get
			{
				return new List<string>();
			}
		}

		#endregion

		#region IConnectorReader Members

		public bool Read()
		{
			return _iterator.MoveNext();
		}

		public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
		{
			// recDef is not used. The iterator matches fieldIds to element names
			// case-insensitively and leaves unmatched slots in values unchanged.
			_iterator.GetValues(fieldIds, values);
		}

		public bool MoveChild(string recordId)
		{
			return _iterator.MoveChild(recordId);
		}

		public bool MoveParent()
		{
			return _iterator.MoveParent();
		}

		public void ConnectorFieldValues(string[] fieldIds, object[] values)
		{
		}

		#region Not Implemented

		public void MoveNextSource()
		{
		}

		#endregion

		/// <summary>
		/// Provision of direct field by position support
		/// </summary>
		/// <param name="position">1 Based position of the element</param>
		/// <returns></returns>
		public object FieldByPosition(int position)
		{
			return null;
		}
		#endregion
	}
}
