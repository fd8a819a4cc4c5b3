/*
 * Reads form URL-encoded text as one record whose named fields are the decoded key/value pairs.
 * MoveNextSource must run first to fetch and parse a text block. Read then yields exactly one
 * record per block, and GetValues or FieldByPosition look values up by key or by key order. Child
 * and parent movement is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
	[ReaderType(eInputReaderType.eFormURLEncodedReader)]
	public class FormURLEncodedReader : IBaseReader
	{
		private readonly IOControllerAdapter _iocCtrl;
		private readonly TransformDefinition _tfmDef;
		private System.Collections.Specialized.NameValueCollection _parsedValues;
		private bool _hasRead;

		public FormURLEncodedReader(TransformDefinition tfmDef, IOControllerAdapter ioController, bool designerMode)
		{
			_tfmDef = tfmDef;
			_iocCtrl = ioController;

			//Sanity checks...
			(_tfmDef.TransformRecordCount() > 0).Check<InvalidTransformSetupException>(TransformRsrc.READER_NO_TRANSACTIONS_DEFINED);
		}

		#region IBaseReader Members

		public void MoveNextSource()
		{
			if (!_iocCtrl.EOF)
			{
				string data = _iocCtrl.FetchNextTextData();
				// A null fetch is parsed as an empty string, giving an empty collection instead of
				// keeping the previous block's values.
				_parsedValues = HttpUtility.ParseQueryString(data ?? string.Empty);
				// Resetting the flag lets Read yield the record for this new block.
				_hasRead = false;
			}
		}

		public bool Read()
		{
			if(_parsedValues == null || _hasRead)
			{
				return false;
			}
			//We only have one row being the HTTP submission
			_hasRead = true;
			return true;
		}

		public bool MoveChild(string recordId)
		{
			return false;
		}

		public bool MoveParent()
		{
			return false;
		}

		public object FieldByPosition(int position)
		{
			// Positions are 1-based, so position 1 maps to the first key in AllKeys.
			if (_parsedValues != null && position >= 1 && position <= (_parsedValues.Count))
			{
				string key = _parsedValues.AllKeys[position - 1];
				// A key that appears more than once returns its values joined by commas.
				return _parsedValues[key];
			}
			return null;
		}

		public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
		{
			if (_parsedValues == null)
			{
				return;
			}

			for (int i = 0; i < fieldIds.Length; i++)
			{
				// Field ids with no matching key give null.
				values[i] = _parsedValues[fieldIds[i]];
			}
		}

		public List<string> GetFieldNames()
		{
			if (_parsedValues == null)
			{
				return new List<string>();
			}
			// Values with no name are held under a null key and are left out here.
			return _parsedValues.AllKeys.Where(k => k != null).ToList();
		}

		#endregion
	}
}
