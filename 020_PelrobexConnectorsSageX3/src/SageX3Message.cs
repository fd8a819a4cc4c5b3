namespace Pelrobex.Connectors.SageX3
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Xml;

	using Pelrobex.Connectors.SageX3.X3WebService;
	using Utils;

	using Pelrobex.Data.Transform;
	using Pelrobex.JobDefinition;
	using Pelrobex.Resources;
	using Pelrobex.Utils;

	/// <summary>
	/// Class for manipulating Message data.
	/// </summary>
	internal class SageX3Message
	{
		/// <summary>
		/// Defines the request trace format.
		/// </summary>
		private const string REQUEST_TRC_FMT = "Request - {0}";

		/// <summary>
		/// Defines the reply trace format.
		/// </summary>
		private const string RESPONSE_TRC_FMT = "Reply - {0}";
		private const string XML_DECLARATION = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

		#region Public Methods

		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <param name="logon">The connection manager for the Batch execution.</param>
		/// <param name="auditController">The display for logging.</param>
		/// <param name="transformId">The value of the transform.</param>
		public SageX3Message(SageX3Logon logon, ITransformAuditController auditController, string transformId)
		{
			this._logon = logon;
			this._auditController = auditController;
			this._transformId = transformId;
		}

		/// <summary>
		///		Process the webservice result into a simple block, throwing a SageX3
		///		transaction exception for any critical errors.
		/// </summary>
		/// <param name="result">The X3 result object.</param>
		/// <returns>Simple formatted block of messages</returns>
		public static string ProcessResult(CAdxResultXml result)
		{
			string strMessages = string.Empty;
			if (result.messages != null)
			{
				foreach (CAdxMessage message in result.messages)
				{
					// The newline is added only between messages, so the first message has no
					// leading separator.
					strMessages += !string.IsNullOrEmpty(strMessages) ? Environment.NewLine : string.Empty;
					var type = Converter.ConvertTo<SageX3ResponseMessage>(message.type);
					strMessages += ResourceEnumConverter.ConvertToString(type) + " - " + message.message;
				}
			}

			// The process report is always appended, after a newline if there were messages. With
			// no messages and an empty report the result is empty, and ProcessMessage then logs no
			// warning.
			strMessages += !string.IsNullOrEmpty(strMessages) ? Environment.NewLine : string.Empty;
			strMessages += result.technicalInfos.processReport;

			//	If the process fails throw an exception.
			if (result.status == (int)SageX3ResponseCode.Failure)
			{
				// The exception is thrown only after the whole text is built, so it carries every
				// message plus the report.
				throw new SageX3TransactionException(strMessages);
			}

			return strMessages;
		}


		/// <summary>
		///		Retrieve an x3 record based upon a set of implicit keys.
		/// </summary>
		/// <param name="transaction">The transaction to use as the basis for retrieval.</param>
		/// <returns>Returns the x3 xml document as a simple string.</returns>
		public SageX3Reply RetrieveRecord(Transaction transaction)
		{
			CAdxResultXml result = this.RetrieveX3Record(transaction);
			// Null means no read was made, either because there are no IDX fields or because a key
			// value is empty.
			if (result == null)
			{
				throw new SageX3TransactionException(SageX3Rsrc.KEY_FIELDS_NOT_POPULATED);
			}

			this.ProcessMessage(result, transaction);
			return new SageX3Reply(result.resultXml, true, false);
		}


		/// <summary>
		///		Process a check of the record by attempted retrieval based 
		///		upon a set of implicit keys.
		/// </summary>
		/// <param name="transaction">The transaction to use as the basis for retrieval.</param>
		/// <returns>Returns true if the transaction exists. Otherwise false.</returns>
		public bool RecordExists(Transaction transaction)
		{
			CAdxResultXml result = this.RetrieveX3Record(transaction);
			if (result == null)
			{
				return false;
			}

			// This path does not go through ProcessResult, so a failure status yields false here
			// instead of throwing.
			return result.status == (int)SageX3ResponseCode.Success;
		}


		/// <summary>
		///		Runs a single transaction against SAGE with the specifed result.
		/// </summary>
		/// <param name="iterator">Encapsulates the iterator around the actual transaction.</param>
		/// <param name="updateOp">The type of update to apply</param>
		/// <param name="webserviceDescriptor">The webservice descriptor.</param>
		/// <param name="importMeta">The data to be imported.</param>
		/// <returns>The response.</returns>
		public SageX3Reply RunTransaction(TransactionIterator iterator, eERPUpdateOperation updateOp, WebServiceDescriptor webserviceDescriptor, SystemImport importMeta)
		{
			bool isObjectService = webserviceDescriptor.IsObjectService;
			string webservice = webserviceDescriptor.WebservicePublication;

			// Multiplex format applies only to a non-object service published as "ZRLMPLEX".
			bool isMultiplex = !isObjectService && webservice == "ZRLMPLEX";
			Transaction item = iterator.Item();

			CAdxResultXml result = null;
			CAdxWebServiceXmlCCClient client = this._logon.CreateClient();
			// The request body is built before the existence check, so a null return still leaves
			// the request trace written.
			string data = isMultiplex ? CreateMultiplexData(iterator, importMeta) : CreateData(iterator, importMeta, isObjectService);
			if (!isObjectService)
			{
				result = client.run(this._logon.CallContext, webservice, data);
				WriteTrace(result);

				// ProcessMessage throws on a failure status, so the audit OnInsert/OnUpdate calls
				// are reached only after a non-failing reply.
				this.ProcessMessage(result, item);
				this._auditController.OnInsert(this._transformId, item);
				return new SageX3Reply(result.resultXml, webserviceDescriptor.IsObjectService, isMultiplex);
			}

			// RecordExists performs a read. When any key field is empty it returns false without
			// contacting X3, so the record is treated as new and can only be inserted.
			bool exists = this.RecordExists(item);
			// updateOp is a bit set that may hold both eUpdate and eInsert. An existing record is
			// modified only when eUpdate is set, and a missing record is saved only when eInsert
			// is set. Any other combination sends nothing and returns null.
			if (((int)updateOp & (int)eERPUpdateOperation.eUpdate) == (int)eERPUpdateOperation.eUpdate && exists)
			{
				CAdxParamKeyValue[] indexes = this.GetIndex(item);
				result = client.modify(this._logon.CallContext, webservice, indexes, data);
				WriteTrace(result);
				this.ProcessMessage(result, item);
				this._auditController.OnUpdate(this._transformId, item);
			}
			else if (((int)updateOp & (int)eERPUpdateOperation.eInsert) == (int)eERPUpdateOperation.eInsert && !exists)
			{
				result = client.save(this._logon.CallContext, webservice, data);
				WriteTrace(result);
				this.ProcessMessage(result, item);
				this._auditController.OnInsert(this._transformId, item);
			}
			else
			{
				return null;
			}

			return new SageX3Reply(result.resultXml, webserviceDescriptor.IsObjectService, isMultiplex);
		}


		/// <summary>
		///		Runs an already formatted transaction against the SAGE system.
		/// </summary>
		/// <param name="data">Already Xml formatted string (not parsed.)</param>
		/// <param name="webservice">The webservice to run.</param>
		/// <param name="isObject">if true, this is an object webservice such a PORDER, if false, this is just a regular external webservice</param>
		public void RunTransaction(string data, string webservice, bool isObject)
		{
			CAdxWebServiceXmlCCClient client = this._logon.CreateClient();
			// Object services are created with save, with no existence check. Other services are
			// called with run.
			CAdxResultXml result = isObject ? client.save(this._logon.CallContext, webservice, data)
				: client.run(this._logon.CallContext, webservice, data);
			ProcessMessage(result, null);
		}

		/// <summary>
		/// Run an external (non-object) webservice (process).
		/// </summary>
		/// <param name="data">The data to run in the webservice.</param>
		/// <param name="webservice">The webservice to use.</param>
		public void RunProcess(string data, string webservice)
		{
			CAdxWebServiceXmlCCClient client = this._logon.CreateClient();
			CAdxResultXml result = client.run(this._logon.CallContext, webservice, data);
			ProcessMessage(result, null);
		}

		#endregion

		#region Private Methods

		/// <summary>
		///		Runs a single transaction against SAGE with the specifed result
		/// </summary>
		/// <param name="transaction">Encapsulates the iterator around the actual transaction</param>
		/// <returns>Result Object.</returns>
		private CAdxResultXml RetrieveX3Record(Transaction transaction)
		{
			bool allPopulated = true;
			CAdxParamKeyValue[] indexes = this.GetIndex(transaction);
			CAdxWebServiceXmlCCClient client = this._logon.CreateClient();

			// Zero index fields also returns null, so a record without an IDX attribute can never
			// be read.
			if (indexes.Length > 0)
			{
				foreach (CAdxParamKeyValue param in indexes)
				{
					// A single null or empty key value blocks the read.
					allPopulated &= !string.IsNullOrEmpty(param.value);
				}

				if (allPopulated)
				{
					// Read the record from the webservice of the transaction.
					return client.read(this._logon.CallContext, SageX3Utils.GetWebserviceFromTransaction(transaction), indexes);
				}
			}

			return null;
		}

		/// <summary>
		///		Get a set of indexes to retrieve an x3 record
		/// </summary>
		/// <param name="transaction">The transaction to parse.</param>
		/// <returns>Parsed Key values.</returns>
		private CAdxParamKeyValue[] GetIndex(Transaction transaction)
		{
			string[] indexFields = this.GetIndexFields(transaction);
			CAdxParamKeyValue[] paramKeys = new CAdxParamKeyValue[indexFields.Length];

			int i = 0;
			foreach (string keyFld in indexFields)
			{
				CAdxParamKeyValue parameter = new CAdxParamKeyValue();
				parameter.key = keyFld;

				// Key fields are matched by their parsed X3 field name, not by the Unify field
				// name. An unmatched or unset key leaves the value null, which then blocks the
				// read in RetrieveX3Record.
				TransformRecordField field = transaction.Definition.FirstOrDefault(itm =>
				{
					SageX3FieldDefinition sageEntry;
					return SageX3FieldDefinition.TryParse(itm.Name, out sageEntry) && sageEntry.FieldName == keyFld;
				});
				if (field != null)
				{
					if (transaction.IsFieldSet(field.Name))
					{
						parameter.value = SageX3FieldDefinition.ConvertFieldValue(transaction, field.Name, this._auditController, null, false);
					}
				}

				paramKeys[i] = parameter;
				i++;
			}

			return paramKeys;
		}

		private void ProcessMessage(CAdxResultXml result, Transaction transaction)
		{
			string messages = ProcessResult(result);
			if (!string.IsNullOrEmpty(messages) && this._auditController != null)
			{
				// Without a transaction, the warning is logged under the transform id given to the
				// constructor.
				string transformId = transaction != null ? transaction.Definition.TransformDefinition.TransformId : this._transformId;
				this._auditController.OnWarning(transformId, new List<Log.Model.ErrorEntry> { new Log.Model.ErrorEntry { ErrorReason = messages, ResultCode = result.status.ToString() } }, transaction);
			}
		}

		/// <summary>
		/// Use case for creating a X3 record with an ERP message.
		/// </summary>
		/// <param name="iterator">The iterator to process.</param>
		/// <param name="importMeta">Information about what fields to import for the transaction</param>
		/// <param name="createObject">if true, create as object, if false, create as generic transaction</param>
		/// <returns>XML document.</returns>
		private string CreateData(TransactionIterator iterator, SystemImport importMeta, bool createObject)
		{
			XmlHelper xDoc = new XmlHelper();
			XmlNode xParamNode = xDoc.GenerateNode("PARAM");
			XmlHelper.InsertNode(xParamNode, xDoc.XmlDocument);

			this.CreatedDataRecursive(iterator, xDoc, xParamNode, true, importMeta, createObject);
			// OuterXml of the node does not include a declaration, so it is prepended as text.
			string fullXml = XML_DECLARATION + xParamNode.OuterXml;

			this._auditController.WriteTrace(this._transformId, Log.TraceType.Xml, Log.TraceLevel.Trace, "SageX3Trace", "REQUEST");
			this._auditController.WriteTrace(this._transformId, Log.TraceType.PlainText, Log.TraceLevel.Trace, "SageX3Trace", fullXml);
			return fullXml;
		}

		/// <summary>
		/// Use case for creating a X3 multiplexed ERP message.
		/// </summary>
		/// <param name="iterator">The iterator to process.</param>
		/// <param name="importMeta">Meta data for the import.</param>
		/// <returns>XML document.</returns>
		private string CreateMultiplexData(TransactionIterator iterator, SystemImport importMeta)
		{
			XmlHelper xDoc = new XmlHelper();
			XmlNode xParamNode = xDoc.GenerateNode("PARAM");
			XmlHelper.InsertNode(xParamNode, xDoc.XmlDocument);

			Transaction item = iterator.Item();

			// When the header record is not in the import definition, an empty PARAM is sent.
			if (!importMeta.Contains(item.TransactionId))
			{
				return XML_DECLARATION + xParamNode.OuterXml;
			}

			XmlNode xGroup1Node = this.CreateNodeWithSingleAttribute(xDoc, "GRP", string.Empty, "ID", "GRP1");
			XmlHelper.InsertNode(xGroup1Node, xParamNode);
			XmlNode sub_meth_fld = this.CreateFieldNode(xDoc, FieldType.Field, item.GetValue<string>("SUB_METH"), "SUB_METH");
			XmlHelper.InsertNode(sub_meth_fld, xGroup1Node);
			// HEADER_DATA holds FLD1..FLDn of the header joined by "||".
			XmlNode header_data_fld = this.CreateFieldNode(xDoc, FieldType.Field, this.CreateTransactionMultiplexData(item), "HEADER_DATA");
			XmlHelper.InsertNode(header_data_fld, xGroup1Node);

			XmlNode xGroup2Node = this.CreateNodeWithSingleAttribute(xDoc, "TAB", string.Empty, "ID", "GRP2");
			XmlHelper.InsertNode(xGroup2Node, xParamNode);

			if (iterator.HasChild("SubPrgDetail"))
			{
				// MoveParent runs only when MoveChild succeeded, returning the iterator to the
				// header.
				if (iterator.MoveChild("SubPrgDetail"))
				{
					iterator.MoveFirst();
					while (iterator.Read())
					{
						XmlNode detail_lin = xDoc.GenerateNode("LIN");
						XmlHelper.InsertNode(detail_lin, xGroup2Node);
						XmlNode detail_data_fld = this.CreateFieldNode(xDoc, FieldType.Field, this.CreateTransactionMultiplexData(iterator.Item()), "DETAIL_DATA");
						XmlHelper.InsertNode(detail_data_fld, detail_lin);
					}

					iterator.MoveParent();
				}
			}

			XmlNode xGroup3Node = this.CreateNodeWithSingleAttribute(xDoc, "GRP", string.Empty, "ID", "GRP3");
			XmlHelper.InsertNode(xGroup3Node, xParamNode);

			// Create the empty return fields which are read back from x3.
			for (int i = 1; i <= SageX3Constants.MULTI_PLEX_RTN_FLD_CNT; i++)
			{
				// Return field names are 1-based, RTNFLD1 up to the configured count, and are sent
				// empty for X3 to fill.
				string fieldName = string.Format("RTNFLD{0}", i);
				XmlNode rtnFieldNode = this.CreateFieldNode(xDoc, FieldType.Field, string.Empty, fieldName);
				XmlHelper.InsertNode(rtnFieldNode, xGroup3Node);
			}

			string fullXml = XML_DECLARATION + xParamNode.OuterXml;

			this._auditController.WriteTrace(this._transformId, Log.TraceType.Xml, Log.TraceLevel.Trace, "SageX3Trace", "REQUEST");
			this._auditController.WriteTrace(this._transformId, Log.TraceType.PlainText, Log.TraceLevel.Trace, "SageX3Trace", fullXml);
			return fullXml;
		}

		/// <summary>
		/// Creates transaction multiplex data for the given item.
		/// </summary>
		/// <param name="item">The item to work with.</param>
		/// <returns>The delimited string.</returns>
		private string CreateTransactionMultiplexData(Transaction item)
		{
			string sVal = string.Empty;
			for (int i = 1; i <= SageX3Constants.MULTI_PLEX_FLD_CNT; i++)
			{
				string fieldName = string.Format("FLD{0}", i);
				// A missing or unset field still fills its slot with an empty string so positions
				// stay fixed. For example, with a count of 3 and only FLD2 set to "X", the result
				// is "||X||".
				string fieldVal = item.HasField(fieldName) && item.IsFieldSet(fieldName) ? item.GetValue<string>(fieldName) : string.Empty;
				sVal += fieldVal;
				if (i < SageX3Constants.MULTI_PLEX_FLD_CNT)
				{
					// The separator goes only between fields, so N fields are joined by N-1 "||"
					// separators.
					sVal += "||";
				}
			}

			return sVal;
		}

		/// <summary>
		///		Method used to recursively create a create an SAGE ERP 'Create' format import, 
		///		Where an Xml in the following format is produced.
		/// </summary>
		/// <remarks>
		///		<PARAM>
		///			<FLD NAME="BPR">A999</FLD>
		///			<FLD NAME="BPRNAM">Unify</FLD>
		///		</PARAM>
		///		or, if a multiplexed import, something in the form of this instead.
		///			Note the PARAM has been moved to the outerXml caller so it can be wrapped by host logic.
		///
		///	<GRP ID="GRP1">
		///		<FLD NAME="PTHNUM">0000000450</FLD>
		///		<FLD NAME="FCY">SAG</FLD>
		///		<FLD NAME="BPR">A000</FLD>
		///		<FLD NAME="BPRNAM">Test Unify Supplier</FLD>
		///		<FLD NAME="BPRSHO">Test Unify</FLD>
		///		<FLD NAME="CRY">EUR</FLD>
		///		<FLD NAME="BPRSHO">EUR</FLD>
		///		....
		///		<TAB DIM="2" ID="BPAADDLIG" SIZE="99">
		///			<LIN NUM="1">
		///				<FLD NAME="BPAADD">PRS_1</FLD>
		///				<FLD NAME="BPADES">UK ADDRESS1</FLD>
		///				....
		///				<LST NAME="TEX">
		///					<ITM>1</ITM>
		///				</LST>
		///				....
		///			</LIN>
		///		</TAB>
		///	</GRP>
		///		</remarks>
		/// <param name="importMeta">The import definition ie. which fields are populated on the current transaction only.</param>
		/// <param name="createObject">If true, wrap with a GRP node and create an object, otherwise don't and create as a regular transaction.</param>
		private void CreatedDataRecursive(TransactionIterator iterator, XmlHelper xmlHelper, XmlNode currentInsertNode, bool isTopLevel, SystemImport importMeta, bool createObject)
		{
			var transactionListVals = new Dictionary<string, List<XmlNode>>();
			var transactionListValItems = new Dictionary<string, Dictionary<string, SageX3FieldDefinition>>();
			Transaction item = iterator.Item();
			List<string> indexFields = this.GetIndexFields(item).ToList();
			// Only child lines are reported here. The top-level item is reported by RunTransaction
			// through OnInsert or OnUpdate.
			if (!isTopLevel)
			{
				this._auditController.OnProcess(this._transformId, item);
			}

			int count = item.FieldCount;
			// When the record is absent from the import definition, no fields or children are
			// emitted for it.
			if (!importMeta.Contains(item.TransactionId))
			{
				return;
			}

			RecordAttributes transactionAttributes = importMeta[item.TransactionId];
			for (int fieldId = 0; fieldId < count; fieldId++)
			{
				string unifyFieldName = item.Definition.FieldById(fieldId).Name;
				if (!transactionAttributes.Contains(unifyFieldName))
				{
					continue;
				}

				if (!item.IsFieldSet(unifyFieldName))
				{
					continue;
				}

				var fieldVal = item.GetValue(unifyFieldName).ToString();

				FieldAttributes fieldAttribs = transactionAttributes[unifyFieldName];
				bool isIndex = indexFields.Contains(unifyFieldName);
				// Index fields are converted with the last argument false, the same way GetIndex
				// converts key values, so a key written here matches the key used for read and
				// modify.
				fieldVal = SageX3FieldDefinition.ConvertFieldValue(item, unifyFieldName, this._auditController, fieldAttribs, !isIndex);

				SageX3FieldDefinition fieldDef = SageX3FieldDefinition.Parse(unifyFieldName);

				// Both dictionaries gain the group key together, so the lookup into
				// transactionListValItems below always finds the group.
				if (!transactionListVals.ContainsKey(fieldDef.Group))
				{
					transactionListVals.Add(fieldDef.Group, new List<XmlNode>());
					transactionListValItems.Add(fieldDef.Group, new Dictionary<string, SageX3FieldDefinition>());
				}

				if (fieldDef.IsDimensional)
				{
					// Dimensional fields that share the same ToString(true) form collapse into one
					// definition. Each dimension fills one slot, and the result is emitted later
					// as a single LST with ITM children.
					string index = fieldDef.ToString(true);
					Dictionary<string, SageX3FieldDefinition> tempLists = transactionListValItems[fieldDef.Group];
					if (!tempLists.ContainsKey(index))
					{
						// The first definition seen for an index collects the values of all its
						// dimensions.
						tempLists.Add(index, fieldDef);
					}

					tempLists[index].SetValue(fieldDef.Dimension, fieldVal);
				}
				else
				{
					List<XmlNode> valueList = transactionListVals[fieldDef.Group];
					valueList.Add(this.CreateFieldNode(xmlHelper, FieldType.Field, fieldVal, fieldDef.FieldName));
				}
			}


			foreach (string group in transactionListVals.Keys)
			{
				List<XmlNode> valueList = transactionListVals[group];
				foreach (string multiList in transactionListValItems[group].Keys)
				{
					SageX3FieldDefinition transactionListNode = transactionListValItems[group][multiList];
					// List nodes are appended after the plain FLD nodes of the same group, so
					// within a group every FLD precedes every LST.
					XmlNode fieldNode = this.CreateFieldNode(xmlHelper, FieldType.List, string.Empty, transactionListNode.FieldName);
					valueList.Add(fieldNode);
					foreach (string listValue in transactionListNode.GetValues())
					{
						XmlNode itemNode = xmlHelper.GenerateNode("ITM", listValue);
						XmlHelper.InsertNode(itemNode, fieldNode);
					}
				}

				// Below the top level, fields go straight into the LIN node with no GRP wrapper.
				XmlNode fieldInsertNode = currentInsertNode;

				if (isTopLevel)
				{
					// If we are creating an object we need to wrap it with a GRP node, if just an external piece of import we don't, same as if it is a child node
					if (createObject)
					{
						XmlNode groupNode = this.CreateNodeWithSingleAttribute(xmlHelper, "GRP", string.Empty, "ID", group);
						XmlHelper.InsertNode(groupNode, currentInsertNode);
						fieldInsertNode = groupNode;
					}
					else
					{
						// A non-object top level wraps each group in a GRP with ID "GRP1",
						// whatever the group name. Several groups therefore produce several GRP1
						// nodes.
						XmlNode groupNode = this.CreateNodeWithSingleAttribute(xmlHelper, "GRP", string.Empty, "ID", "GRP1");
						XmlHelper.InsertNode(groupNode, currentInsertNode);
						fieldInsertNode = groupNode;
					}
				}

				valueList.ForEach(i => XmlHelper.InsertNode(i, fieldInsertNode));
			}

			// If we are importing an external Transaction, we need to import children with the PRG tag in all cases, if createObject is true
			// we just create the children, if it is false, we need to wrap with the PRG node.
			if (createObject || (isTopLevel && !createObject))
			{
				// This condition reduces to createObject || isTopLevel. For a non-object
				// transaction only the top level walks its children, so the child lines' own
				// children are not emitted.
				this.CreateDataForChildren(iterator, xmlHelper, currentInsertNode, importMeta, createObject);
			}
		}

		/// <summary>
		///		Create the data for the child records (if present) for an entity.
		/// </summary>
		/// <param name="iterator">The iterator to process.</param>
		/// <param name="xmlHelper">Xml document helper class.</param>
		/// <param name="currentInsertNode">The node we're currently inserting into.</param>
		/// <param name="importMeta">The import definition ie. which fields are populated on the current transaction only.</param>
		/// <param name="createObject">If true, wrap with a GRP node and create an object, otherwise don't and create as a regular transaction.</param>
		private void CreateDataForChildren(TransactionIterator iterator, XmlHelper xmlHelper, XmlNode currentInsertNode, SystemImport importMeta, bool createObject)
		{
			// ChildRecords is evaluated on each pass while the iterator is back on the parent.
			for (int childRecord = 0; childRecord < iterator.ChildRecords(); childRecord++)
			{
				if (iterator.HasChild(childRecord))
				{
					try
					{
						if (iterator.MoveChild(childRecord))
						{
							// The iterator is positioned on the first child before its definition
							// is read. Read then walks each child line in turn.
							iterator.MoveFirst();

							TransformRecordDefinition definition = iterator.Item().Definition;
							string unifyTransactionId = definition.RecordId;
							if (!importMeta.Contains(unifyTransactionId))
							{
								// The continue still passes through the finally block, so
								// MoveParent restores the iterator on every path that entered a
								// child.
								continue;
							}

							//	Create the child lines
							if (definition.FieldCount() > 0)
							{
								XmlNode itemGenerator = this.CreateNodeWithSingleAttribute(xmlHelper, "TAB", string.Empty, "ID", unifyTransactionId);
								XmlHelper.InsertNode(itemGenerator, currentInsertNode);

								int itemCount = 1;

								while (iterator.Read())
								{
									XmlNode itemNode = xmlHelper.GenerateNode("LIN");
									XmlHelper.InsertNode(itemNode, itemGenerator);
									this.CreatedDataRecursive(iterator, xmlHelper, itemNode, false, importMeta, createObject);
									itemCount++;
								}
							}
						}
					}
					finally
					{
						iterator.MoveParent();
					}
				}
			}
		}


		/// <summary>
		///		Creates a FLD or LST field with the attributes - name and val.
		/// </summary>
		private XmlNode CreateFieldNode(XmlHelper xmlHelper, FieldType fieldType, string fieldVal, string name)
		{
			// Field maps to FLD and List maps to LST.
			string nodeName = fieldType == FieldType.Field ? "FLD" : "LST";
			return this.CreateNodeWithSingleAttribute(xmlHelper, nodeName, fieldVal, "NAME", name);
		}

		/// <summary>
		///		Helper function to add an initial node with a single attribute.
		/// </summary>
		private XmlNode CreateNodeWithSingleAttribute(XmlHelper xmlHelper, string nodeName, string nodeValue, string attribName, string attribValue)
		{
			XmlNode xNode = xmlHelper.GenerateNode(nodeName, nodeValue);

			AttributeHelper attribHelper = new AttributeHelper(xNode);
			attribHelper.SetAttribute(attribName, attribValue);
			return xNode;
		}

		/// <summary>
		///		Gets the fields set of index fields from a transaction.
		/// </summary>
		/// <param name="transaction">The transaction to parse.</param>
		private string[] GetIndexFields(Transaction transaction)
		{
			string[] fields = new string[0];
			if (transaction.Definition.Attributes.HasAttribute("IDX"))
			{
				// IDX is a comma-separated list, for example "BPR,FCY" gives ["BPR","FCY"]. Parts
				// are not trimmed.
				return transaction.Definition.Attributes.AttributeByName("IDX").Split(',');
			}

			return fields;
		}

		/// <summary>
		///		Write a format of the data.
		/// </summary>
		private void WriteTrace(CAdxResultXml result)
		{
			this._auditController.WriteTrace(this._transformId, Log.TraceType.Xml, Log.TraceLevel.Trace, "SageX3Trace", "RESPONSE");
			// The reply's traceRequest is what gets written under the RESPONSE heading.
			this._auditController.WriteTrace(this._transformId, Log.TraceType.PlainText, Log.TraceLevel.Trace, "SageX3Trace", result.technicalInfos.traceRequest);
		}

		#endregion

		#region Local Classes

		/// <summary>
		/// Helper class for interacting with .NET String / Unicode strings that use UTF8
		/// </summary>
		private class StringWriterUtf8 : StringWriter
		{
			public StringWriterUtf8(StringBuilder sb)
				: base(sb) { }
			public override Encoding Encoding
			{
				get { return Encoding.UTF8; }
			}
		}

		#endregion

		#region Private Enums

		/// <summary>
		///		Choice of XML Field node names are either list or field child node names.
		/// </summary>
		private enum FieldType
		{
			Field = 0,
			List,
		}

		#endregion

		#region Private Fields

		private readonly ITransformAuditController _auditController;
		private readonly SageX3Logon _logon;
		private string _transformId;

		#endregion
	}
}
