/*
 * Exposes SageCRM SData metadata. Setting ConnectorSettings loads the list of imports through an
 * SData metadata retriever. Setting ImportType fills in that import's records and sorts their
 * fields by description, once per import and record. ConnectorSettings must be set before
 * PermittedImports or ImportType, because only its setter creates the retriever and the metadata
 * document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System.Net;

namespace Pelrobex.Connectors.SageCRM
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class SageCRMReaderMetaDataExtender : ICustomMetaExtender, ICustomReader, IDisposable
	{
		public SageCRMReaderMetaDataExtender()
		{
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
		}

		private MetaDataDocument _metaDataDocument;
		private const string CONNECTOR_BITMAP = "PushIcon.bmp";

		private IMetaDataRetriever _retriever;
		private SystemConnectorDTO _system;
		private string _currentImport;

		private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>(); 

		public Bitmap ConnectorBitmap
		{
			// Builds a new Bitmap from the embedded icon on every read, so each caller gets its
			// own object.
			get { return new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, GetType().Assembly)); }
		}

		public List<string> CustomRecordAttributes
		{
			get
			{
				return new List<string>
				{
					SageCRMConstants.SDATA_ELEM_ATTRIB_PLURAL
				};
			}
		}

		public List<string> CustomFieldAttributes
		{
			get
			{
				return new List<string>();
			}
		}

		public SystemConnectorDTO ConnectorSettings
		{
			get { return _system; }
			set
			{
				// Reloads only when the system id changes; setting the same system again keeps the
				// cached retriever and metadata document.
				if (_system == null || _system.SystemId != value.SystemId)
				{
					SystemSettings.Instance.Initialise(value.SystemId);
					_retriever = new SDataMetaRetriever(value);
					_metaDataDocument = _retriever.GetImports();
					_system = value;
				}
			}
		}

		public List<SystemImport> PermittedImports
		{
			// Returns a copy, so callers can change the list without altering the metadata
			// document.
			get { return new List<SystemImport>(_metaDataDocument); }
		}

		public string PrettifiedConnectorName(string language)
		{
			return SageCRMRsrc.CONNECTOR_NAME;
		}

		public MetaDataDocument MetaDataDocument
		{
			get { return _metaDataDocument; }
		}

		public string ImportType
		{
			get { return _currentImport; }
			set
			{
				_retriever.UpdateImport(_metaDataDocument, true, value);
				foreach (RecordAttributes entity in _metaDataDocument[value])
				{
					// The key joins the import and the record id; for example, import company with
					// record person gives company-person. Each record's fields are therefore
					// sorted only once per extender.
					string key = value + '-' + entity.Id;
					if (!_fieldUpdateFlag.ContainsKey(key) || !_fieldUpdateFlag[key])
					{
						// Always sort on entity Fields.
						// We are doing this here instead of within the retriever(SDataMetaDataReader) to save unnecessary sorts,
						// since not every imported group of Recordss will be accessed.
						entity.Fields.Sort(SortField);
						_fieldUpdateFlag[key] = true;
					}
				}
				_currentImport = value;
			}
		}

		public IList<ReaderOption> GetReaderOptions(string language)
		{
			return new List<ReaderOption>
			{
				new ReaderOption(SageCRMRsrc.QUERY_FILTER, SageCRMRsrc.QUERY_FILTER_DESC),
				new ReaderOption(SageCRMRsrc.SELECT_TOP_LEVEL_FIELDS, SageCRMRsrc.SELECT_TOP_LEVEL_FIELDS_DESC)
			};
		}

		public void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues)
		{
		}

		/******** Helper Methods **************************************/

		private int SortField(FieldAttributes f1, FieldAttributes f2)
		{
			// Orders fields by Description using culture-sensitive string comparison.
			return f1.Description.CompareTo(f2.Description);
		}

		#region IDisposable Members

		~SageCRMReaderMetaDataExtender()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Holds no resources, so the finalizer and Dispose do nothing beyond suppressing
		/// finalization on the explicit path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion
	}
}
