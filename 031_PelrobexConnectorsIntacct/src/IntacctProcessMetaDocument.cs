/*
 * Builds the connector's metadata from the object list and object definitions fetched through
 * IntacctMetaDataFieldsProcessor. PopulateSystems turns each object-list entry into a SystemImport
 * whose id later feeds PopulateFields, which fills one record of that import with typed fields.
 * PopulateCustomFields then relabels those system fields and adds or replaces custom fields, so it
 * has to run after the fields exist for the relabelling to take effect. PopulateSubTotalFields
 * appends subtotal fields to the import's parent record, numbering them after the record's last
 * ordered field. Every public method except GetTransactionTypes' caller-facing list rewraps
 * failures as IntacctException with the original message.
 */
using Pelrobex.Utils.DTO;
using Pelrobex.Resources;
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Intacct
{
	/// <summary>
	/// Processes metadocuments.
	/// </summary>
	public class IntacctProcessMetaDocument
	{
		/// <summary>
		/// Populates the meta data documents.
		/// </summary>
		/// <returns>Metadocuments.</returns>
		/// <param name="connectorSettings">Connector settings.</param>
		public static MetaDataDocument PopulateSystems(SystemConnectorDTO connectorSettings)
		{
			// Any failure, including a missing object list, is rethrown as IntacctException
			// carrying the original message.
			try
			{
				// create new meta data document
				MetaDataDocument newMetaDocument = new MetaDataDocument();

				// get the list of objects
				XmlNode objectList = IntacctMetaDataFieldsProcessor.GetObjectList(connectorSettings);

				// defines system items
				foreach (XmlNode childNode in objectList.ChildNodes)
				{
					// Every "Detail" occurrence is removed, so "Sales Invoice Detail" becomes
					// "Sales Invoice"; this text identifies the document type when a typename is
					// shared.
					var entity = childNode.InnerText.Replace("Detail", "").Trim();
					var objectNameAttribute = childNode.Attributes["typename"];
					if (objectNameAttribute == null)
					{
						// Entries without a typename attribute produce no import.
						continue;
					}

					string objectName = objectNameAttribute.Value;
					// Counts how many entries share this typename, to decide whether the typename
					// alone is unique enough to serve as the import id.
					var count = objectList.ChildNodes.Cast<XmlNode>().Where(n => n.Attributes["typename"].InnerText == objectNameAttribute.Value).Count();
					// With two entries of typename "SODOCUMENT" and texts "Sales Invoice" and
					// "Sales Order", each import id is an EntityDescriptor string pairing the
					// typename with its text; a lone typename is used as is.
					string entityToImport = count > 1 ? new EntityDescriptor
					{
						IsEntityHasDocType = true,
						Entity = objectName,
						DocPairId = entity
					}.ToString() : objectName;
					// The same derived id is passed in both of the first two arguments, and
					// PopulateFields later parses it back with EntityDescriptor.Parse.
					var system = new SystemImport(entityToImport, entityToImport, eERPUpdateOperation.eUpdate);
					system.OrderBy(a => a.Id);
					newMetaDocument.AddImport(system);
				}
				return newMetaDocument;
			}
			catch (Exception ex)
			{
				throw new IntacctException(string.Format(IntacctRsrc.INTACCT_METADOCUMENT_POPULATESYSTEM_EXCEPTION, Environment.NewLine, ex.Message));
			}
		}

		/// <summary>
		/// Returns the cleaned texts of entries whose typename, with "Detail" removed, exactly
		/// matches objectName; e.g. for "SODOCUMENT" with entries "Sales document" and "Sales
		/// Invoice Detail", the result is ["Sales Invoice"].
		/// </summary>
		public static List<string> GetTransactionTypes(SystemConnectorDTO connectorSettings, string objectName)
		{
			try
			{
				// create new meta data document
				MetaDataDocument newMetaDocument = new MetaDataDocument();

				// get a list of the focused Object
				XmlNode objectList = IntacctMetaDataFieldsProcessor.GetObjectList(connectorSettings);
				IEnumerable<XmlNode> focusedObjList = objectList.ChildNodes.Cast<XmlNode>().Where(n => n.Attributes["typename"].InnerText.Replace("Detail", "").Trim() == objectName);

				List<string> objects = new List<string>();
				foreach (XmlNode childNode in focusedObjList)
				{
					// The generic names are compared with the trimmed text before "Detail" is
					// removed.
					string[] excludePhase = { "Sales document", "Purchasing document", "Inventory document" };
					if (!excludePhase.Contains(childNode.InnerText.Trim()))
					{
						objects.Add(childNode.InnerText.Replace("Detail", "").Trim());
					}
				}

				return objects;
			}
			catch (Exception ex)
			{
				throw new IntacctException(string.Format(IntacctRsrc.INTACCT_METADOCUMENT_POPULATESYSTEM_EXCEPTION, Environment.NewLine, ex.Message));
			}
		}

		/// <summary>
		/// Populates the fields.
		/// </summary>
		/// <param name="importId">Import identifier.</param>
		/// <param name="connectorSettings">Connector settings.</param>
		/// <param name="import">Import.</param>
		public static void PopulateFields(string importId, SystemConnectorDTO connectorSettings, SystemImport import)
		{
			// The null check throws inside this try, so its message ends up wrapped in the generic
			// populate message.
			try
			{
				// defensive check
				if (import == null)
				{
					throw new IntacctException(string.Format(IntacctRsrc.INTACCT_SYSTEM_IMPORT_NULL_EXCEPTION, Environment.NewLine));
				}

				// Parse import object id
				EntityDescriptor entityDecrpt = EntityDescriptor.Parse(importId);

				// create new record
				var record = new RecordAttributes(entityDecrpt.Entity, string.Empty, importId);

				// add the record to the import
				if (import.Records.Where(a => a.Id == record.Id).Count() == 0)
				{
					import.Add(record);
				}
				// Re-fetched so that fields are added to the record instance the import actually
				// holds, which is the older one when the id was already present.
				record = import.Records.First(a => a.Id == record.Id);

				// populate record fields if no fields are found
				if (import.Records.Where(a => a.Id == record.Id && a.Fields.Count() == 0).Count() > 0)
				{
					// get the Object Definition
					XmlNode objectDefinition = IntacctMetaDataFieldsProcessor.GetObjectDefinition(connectorSettings, entityDecrpt, IntacctMetaDataFieldsProcessor.CreateHttpConnection(), "");

					// Each child of the definition is one property; fields are loaded only when
					// the record has none, so repeated calls do not duplicate them.
					foreach (XmlNode propertyItem in objectDefinition.ChildNodes)
					{
						// A property lacking ID or DATATYPE keeps the empty default, giving a
						// field with an empty id or the string type.
						string fieldName = string.Empty;
						string fieldType = string.Empty;

						foreach (XmlNode propertyNode in propertyItem.ChildNodes)
						{
							if (propertyNode.Name == "ID")
								fieldName = propertyNode.InnerText;

							if (propertyNode.Name == "DATATYPE")
								fieldType = propertyNode.InnerText;
						}
						// The type is lowercased before mapping, so "Integer" maps to eLongInt.
						var field = new FieldAttributes(fieldName, fieldName, ConvertFieldType(fieldType.ToLower()));
						record.Add(field);
					}
				}
			}
			catch (Exception ex)
			{
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_METADOCUMENT_POPULATESYSTEM_EXCEPTION, Environment.NewLine, ex.Message));
			}
		}

		/// <summary>
		/// Updates labels of system fields already on recordAttribute, then adds custom fields,
		/// replacing any field with the same id.
		/// </summary>
		public static void PopulateCustomFields(EntityDescriptor entityDescriptor, SystemConnectorDTO connectorSettings, SystemImport import, RecordAttributes recordAttribute)
		{
			try
			{
				// defensive check
				if (import == null)
				{
					throw new IntacctException(string.Format(IntacctRsrc.INTACCT_SYSTEM_IMPORT_NULL_EXCEPTION, Environment.NewLine));
				}

				// if an exception is thrown when getting the ObjectDefinition, it is usually because the object doesn't have custom fields, so just return
				var objectDefinition = GetObjectDefinition(connectorSettings, entityDescriptor);
				// A failed definition lookup returns null, leaving the record untouched.
				if (objectDefinition == null) { return; }

				// System fields are definition children whose ISCUSTOM child text is exactly
				// "false"; custom ones below match "true".
				var systemFields = objectDefinition.ChildNodes.Cast<XmlNode>().Where(a => a.ChildNodes.Cast<XmlNode>().Any(x => x.Name == "ISCUSTOM" && x.InnerText == bool.FalseString.ToLower()));
				if (systemFields != null)
				{
					//for system fields:
					//	1) update label for the fields
					foreach (XmlNode systemField in systemFields)
					{
						var idField = systemField["ID"]?.InnerText;
						var labelField = systemField["DATATYPE"]?.InnerText;
						var descriptionField = systemField["LABEL"]?.InnerText;

						// Definition entries without an ID, or with no matching field on the
						// record, are skipped.
						if (string.IsNullOrEmpty(idField)) { continue; }
						var systemFirstField = recordAttribute.Fields.FirstOrDefault(i => i.Id == idField);
						if (systemFirstField == null) { continue; }
						// With LABEL "Customer ID" and ID "CUSTOMERID" the description becomes
						// "Customer ID  (CUSTOMERID)", with two spaces.
						systemFirstField.Description = descriptionField + "  (" + idField + ")";
					}
				}

				var customFields = objectDefinition.ChildNodes.Cast<XmlNode>().Where(a => a.ChildNodes.Cast<XmlNode>().Any(x => x.Name == "ISCUSTOM" && x.InnerText == bool.TrueString.ToLower()));
				if (customFields == null) { return; }

				// copy to document values
				var isParentRecord = recordAttribute.ParentId == string.Empty;
				// The record's "customfieldxpath" attribute, when present, becomes a prefix with a
				// trailing slash; otherwise the prefix is empty.
				string xpath = recordAttribute.Attributes.TryGetValue("customfieldxpath", out xpath) ? xpath + "/" : string.Empty;

				foreach (XmlNode propertyItem in customFields)
				{
					var idField = propertyItem["ID"]?.InnerText;
					var labelField = propertyItem["DATATYPE"]?.InnerText;
					var descriptionField = propertyItem["LABEL"]?.InnerText;
					// An option value that Convert.ToBoolean cannot read throws and is wrapped by
					// the catch below.
					var isLegacyFunction = Convert.ToBoolean(import.Options.Where(a => a.Key == "islegacyfunction").FirstOrDefault().Value);
					// With prefix "a/" and ID "REGION", a parent record gets "a/REGION" and a
					// child record of entity "X" gets "a/X/REGION".
					var customXPath = isParentRecord ? xpath + idField : xpath + entityDescriptor.Entity + "/" + idField;
					// Names the field whose order anchors legacy custom fields: "state" normally,
					// "taxsolutionid" for ARINVOICE.
					var nodeTypeCustom = "state";
					//AR has different post node for post nodes, so we need to check if the current entity is AR or not
					if (entityDescriptor.Entity == "ARINVOICE")
					{
						nodeTypeCustom = "taxsolutionid";
					}
					// Zero makes CreateFieldAttribute omit the fieldOrder attribute for non-legacy
					// custom fields.
					var legacyFieldOrder = 0;
					if (isLegacyFunction) //Handle legacy customs
					{
						// Legacy custom fields take the anchor's order minus one, or the next free
						// order when the anchor is missing.
						legacyFieldOrder = GetLegacyFieldOrder(recordAttribute, nodeTypeCustom);
						// All legacy custom fields share this path, differing only by id.
						customXPath = xpath + "customfields/customfield/customfieldname";
					}
					var customAttribute = CreateFieldAttribute(legacyFieldOrder, idField, "(Custom) " + descriptionField + "  (" + idField + ")", customXPath, labelField, isLegacyFunction, "Custom");
					
					FieldAttributes fieldAttribute = recordAttribute.Fields.Where(a => a.Id == idField).FirstOrDefault();
					if(fieldAttribute != null)
					{
						// Removing first lets the custom definition replace a same-id field
						// created by PopulateFields.
						recordAttribute.Fields.Remove(fieldAttribute);
					}

					if (customAttribute != null)
					{
						recordAttribute.Add(customAttribute);
					}
				}
			}
			catch (Exception ex)
			{
				throw new IntacctException(string.Format(IntacctRsrc.INTACCT_METADOCUMENT_POPULATESYSTEM_EXCEPTION, Environment.NewLine, ex.Message));
			}

		}

		/// <summary>
		/// Populates the subTotal fields.
		/// </summary>
		/// <param name="importId">Import identifier.</param>
		/// <param name="connectorSettings">Connector settings.</param>
		/// <param name="import">Import.</param>
		public static void PopulateSubTotalFields(string importId, SystemConnectorDTO connectorSettings, SystemImport import)
		{
			// The template is fetched outside the try, so failures here are not wrapped in
			// IntacctException.
			var subTotalNode = IntacctMetaDataFieldsProcessor.GetSubTotalTemplate(importId, connectorSettings, "");
			try
			{
				// A null template leaves the import unchanged.
				if (subTotalNode != null)
				{
					// update record fields
					RecordAttributes firstRecord = import.Records.Where(a => a.ParentId == "").FirstOrDefault();

					// Each item's DESCRIPTION gives the field-id prefix and AMT_PERC says whether
					// it is an amount or a percent subtotal.
					foreach (XmlNode itemNode in subTotalNode.ChildNodes)
					{
						string id = string.Empty;
						string percentType = string.Empty;

						foreach (XmlNode subNode in itemNode.ChildNodes)
						{
							if (subNode.Name == "DESCRIPTION")
								id = subNode.InnerText;

							if (subNode.Name == "AMT_PERC")
								percentType = subNode.InnerText;
						}

						// A missing parent record (ParentId "") makes the lookup below throw,
						// which the catch wraps.
						foreach (var subTotal in SubTotalFields())
						{
							// For DESCRIPTION "Freight" this yields ids such as "Freight_total"
							// and "Freight_absval".
							string fieldId = id + "_" + subTotal.name;
							//skip fields that already exist, the percent value of an Amount subtotal and the absolute value of a Percent subtotal
							if ((firstRecord.Fields.FirstOrDefault(a => a.Id == fieldId) != null)
								|| ((percentType == Constants.SubTotalAmountType.Amount.ToString()) && subTotal.name == "percentval")
								|| (percentType == "Percent" && subTotal.name == "absval"))
							{
								// Skipping existing ids keeps repeated calls from adding
								// duplicates.
								continue;
							}
							//Create AttributesFields and add into Document 
							var subTotalAttribute = CreateSubTotalFieldAttribute(firstRecord, id, subTotal);
							// Each added field becomes the record's last ordered field, so the
							// next one gets the following number.
							firstRecord.Add(subTotalAttribute);
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new IntacctException(string.Format(IntacctRsrc.INTACCT_METADOCUMENT_POPULATESYSTEM_EXCEPTION, Environment.NewLine, ex.Message));
			}
		}

		private static FieldAttributes CreateSubTotalFieldAttribute(RecordAttributes record, string id, SubTotal subTotalField)
		{
			// Id and display name are the same, e.g. "Freight_locationid"; the order comes from
			// the record, not from the template entry.
			int fieldOrder = GetFieldOrder(record);
			string fieldId = id + "_" + subTotalField.name;
			string fieldName = id + "_" + subTotalField.name;
			return CreateFieldAttribute(fieldOrder, fieldId, fieldName, subTotalField.xPath, subTotalField.type);
		}

		/// <summary>
		/// Gets the next field order.
		/// </summary>
		/// <returns>Next field order.</returns>
		/// <param name="record">Record.</param>
		private static int GetFieldOrder(RecordAttributes record)
		{
			//The first transaction will have no attributes, so we assign 1 to it
			var lastOrdered = record.Fields.LastOrDefault(a => a.Attributes.ContainsKey("fieldOrder") && a.Attributes["fieldOrder"] != null);
			// Uses the last ordered field in list order, not the maximum: if that field has "7"
			// the result is 8, and with none it is 1; a non-numeric value throws.
			return lastOrdered == null ? 1 : Convert.ToInt32(lastOrdered.Attributes["fieldOrder"]) + 1;
		}

		private static int GetLegacyFieldOrder(RecordAttributes record, string postNodeCustom)
		{
			// Finds the last field with the anchor id that carries an order; with "state" at 12
			// this returns 11, so every legacy custom field gets 11.
			var postNodeField = record.Fields.Where(x => x.Id == postNodeCustom).LastOrDefault(a => a.Attributes.ContainsKey("fieldOrder") && a.Attributes["fieldOrder"] != null);
			int initialOrder = postNodeField == null ? GetFieldOrder(record) : Convert.ToInt32(postNodeField.Attributes["fieldOrder"]) - 1;

			return initialOrder;
		}

		private static XmlNode GetObjectDefinition(SystemConnectorDTO connectorSettings, EntityDescriptor entityDescriptor)
		{
			try
			{
				// Opens a new HTTP connection per call.
				return IntacctMetaDataFieldsProcessor.GetObjectDefinition(connectorSettings, entityDescriptor, IntacctMetaDataFieldsProcessor.CreateHttpConnection(), "");
			}
			catch (Exception)
			{
				// Any failure is treated as no definition, which PopulateCustomFields reads as
				// nothing to add.
				return null;
			}
		}

		/// <summary>
		/// Creates the subTotal attributes fields.
		/// </summary>
		/// <returns>The field attributes.</returns>
		/// <param name="fieldOrder">Field order.</param>
		/// <param name="fieldId">Field identifier.</param>
		/// <param name="fieldName">Field name.</param>
		/// <param name="xpath">Xpath.</param>
		/// <param name="fieldType">Field type.</param>
		/// <param name="isLegacyCustom">isLegacyCustom</param>
		private static FieldAttributes CreateFieldAttribute(int fieldOrder, string fieldId, string fieldName, string xpath, string fieldType, bool isLegacyCustom = false, string group = "")
		{
			// create Attributes field
			var attributes = new FieldAttributes(fieldId, fieldName, ConvertFieldType(fieldType.ToLower()));

			if (!string.IsNullOrEmpty(group))
			{
				attributes.Group = group;
			}

			// Added Attributes to assign seperate order number.
			attributes.Attributes.Add("xpath", xpath);
			// Fields created with order 0 carry no fieldOrder, so GetFieldOrder and
			// GetLegacyFieldOrder ignore them.
			if (fieldOrder != 0)
			{
				attributes.Attributes.Add("fieldOrder", fieldOrder.ToString());
			}
			attributes.Attributes.Add("export", "True");
			attributes.Attributes.Add("isrelative", "True");
			attributes.Attributes.Add("usecdata", "False");
			// bool.ToString gives "True" or "False", matching the other string flags.
			attributes.Attributes.Add("islegacycustom", isLegacyCustom.ToString());

			return attributes;
		}

		#region "SubTotal"


		/// <summary>
		/// SubTotalFields.
		/// </summary>
		private static List<SubTotal> SubTotalFields()
		{
			// A new list is built per call; its order sets the order in which subtotal fields are
			// added and numbered.
			var subTotalFields = new List<SubTotal>();
			subTotalFields.Add(new SubTotal("total", "string", "2", "subtotals/subtotal/total"));
			subTotalFields.Add(new SubTotal("absval", "string", "3", "subtotals/subtotal/absval"));
			subTotalFields.Add(new SubTotal("percentval", "string", "4", "subtotals/subtotal/percentval"));

			subTotalFields.Add(new SubTotal("locationid", "string", "5", "subtotals/subtotal/locationid"));
			subTotalFields.Add(new SubTotal("departmentid", "string", "6", "subtotals/subtotal/departmentid"));
			subTotalFields.Add(new SubTotal("projectid", "string", "7", "subtotals/subtotal/projectid"));
			subTotalFields.Add(new SubTotal("taskid", "string", "8", "subtotals/subtotal/taskid"));
			subTotalFields.Add(new SubTotal("costtypeid", "string", "9", "subtotals/subtotal/costtypeid"));
			subTotalFields.Add(new SubTotal("customerid", "string", "10", "subtotals/subtotal/customerid"));
			subTotalFields.Add(new SubTotal("vendorid", "string", "11", "subtotals/subtotal/vendorid"));
			subTotalFields.Add(new SubTotal("employeeid", "string", "12", "subtotals/subtotal/employeeid"));
			subTotalFields.Add(new SubTotal("classid", "string", "13", "subtotals/subtotal/classid"));
			subTotalFields.Add(new SubTotal("itemid", "string", "14", "subtotals/subtotal/itemid"));
			subTotalFields.Add(new SubTotal("contractid", "string", "15", "subtotals/subtotal/contractid"));
			subTotalFields.Add(new SubTotal("customfieldname", "string", "16", "subtotals/subtotal/customfieldname"));
			subTotalFields.Add(new SubTotal("customfieldvalue", "string", "17", "subtotals/subtotal/customfieldvalue"));
			return subTotalFields;
		}

		/// <summary>
		/// Converts the into type.
		/// </summary>
		/// <returns>The field type.</returns>
		/// <param name="propertyType">Property type.</param>
		private static IntManFieldTypeEnum ConvertFieldType(string propertyType)
		{
			// Expects lowercase input; "text", "currency" and any unknown type all map to eString.
			switch (propertyType)
			{
				case "boolean":
					return IntManFieldTypeEnum.eBoolean;

				case "number":
					return IntManFieldTypeEnum.eDecimal;

				case "int64":
				case "integer":
					return IntManFieldTypeEnum.eLongInt;

				case "string":
					return IntManFieldTypeEnum.eString;

				case "text":
					return IntManFieldTypeEnum.eString;

				case "date":
					return IntManFieldTypeEnum.eDate;

				case "currency":
					return IntManFieldTypeEnum.eString;

				default:
					return IntManFieldTypeEnum.eString;
			}
		}

		/// <summary>
		/// Describes one subtotal template entry: the id suffix, the data type and the XPath used
		/// for the generated field.
		/// </summary>
		public class SubTotal
		{
			public string name { get; set; }

			public string type { get; set; }

			public string fieldOrder { get; set; }

			public string xPath { get; set; }

			/// <summary>
			/// The parameterless constructor leaves every property null.
			/// </summary>
			public SubTotal() { }

			public SubTotal(string subTotalName, string subTotalType, string subTotalFieldOrder, string subTotalXPath)
			{
				name = subTotalName;
				type = subTotalType;
				fieldOrder = subTotalFieldOrder;
				xPath = subTotalXPath;
			}
		}

		#endregion
	}



}
