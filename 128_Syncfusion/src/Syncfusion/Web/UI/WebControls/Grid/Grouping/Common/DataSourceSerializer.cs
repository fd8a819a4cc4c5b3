using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Data;
using System.Xml.Serialization;

using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Common
{
	public class DataSourceSerializer
	{
        /// <summary>
        /// Returns the XML serialization of a datasource parameter
        /// </summary>	
        /// <param name="oDataSource">the object to serialize</param>	
        /// <param name="dstType">Returns the type of the specified object <see cref="DataSourceType"/>.</param>	
        /// <remarks>Currently supported DataSourceTypes include: DataSet, DataTable, TypedDataSet, DataView, and IDataSource (ObjectDataSources or SQLDataSources)</remarks>
        internal static string Serialize(object oDataSource, out DataSourceType dstType)
		{
			// An IDataSource becomes a DataTable first, so it is handled by the DataTable branch
			// below.
			if (oDataSource is IDataSource)
			{
				oDataSource = Utils.ConvertIDataSourceToDataTable(oDataSource as IDataSource);
			}

			if (oDataSource is DataSet)
			{
				// An exact type check: any DataSet subclass counts as typed.
				if (oDataSource.GetType() != typeof(DataSet)) //typed dataset
				{
					dstType = DataSourceType.TypedDataSet;
					return Utils.ConvertTypedDataSetToString(oDataSource, XmlWriteMode.WriteSchema);
				}
				else //generic dataset
				{
					dstType = DataSourceType.DataSet;
					return Utils.ConvertDataSetToString(oDataSource, XmlWriteMode.WriteSchema);
				}
			}
			else if (oDataSource is DataTable)
			{
				DataTable dt = oDataSource as DataTable;
				DataSet ds = new DataSet();
				// Adds a copy because a DataTable can belong to only one DataSet.
				ds.Tables.Add(dt.Copy());
				dstType = DataSourceType.DataTable;
				return Utils.ConvertDataSetToString(ds, XmlWriteMode.WriteSchema);
			}
			else if (oDataSource is DataView)
			{
				DataView dv = oDataSource as DataView;
				DataTable dt = Utils.ConvertDataViewToDataTable(dv);
                // A DataView is flattened to a table, so dstType comes back as DataTable.
                return Serialize(dt, out dstType);
			}
			else if (Utils.CheckIfDataContractIsImplemented(oDataSource))
			{
				// Checked before the catch-all, so objects with data contracts get the WCF format.
				dstType = DataSourceType.WCF;
				return Utils.ConvertWCFObjectToString(oDataSource);
			}
			else
			{
				dstType = DataSourceType.Other;
				return Utils.ConvertObjectToString(oDataSource);
			}
		}

        /// <summary>
        /// Returns the object serialized in as a string
        /// </summary>		
        /// <param name="sDataSource">the serialized version of the datasource</param>	
        /// <param name="dstType">The type of the serialized object <see cref="DataSourceType"/>.</param>
		internal static object Deserialize(string sDataSource, DataSourceType dstType, string typeName)
		{
            switch (dstType)
            {
                case DataSourceType.DataSet:
                    {
                        return Utils.ConvertDataSetFromString(sDataSource, XmlReadMode.ReadSchema);
                    }
                case DataSourceType.DataTable:
                    {
                        DataSet ds = Utils.ConvertDataSetFromString(sDataSource, XmlReadMode.ReadSchema);
                        // Copies the table so it no longer depends on the temporary set, which is
                        // disposed next. AcceptChanges marks every row Unchanged.
                        DataTable dt = ds.Tables[0].Copy();
                        dt.AcceptChanges();
                        ds.Dispose();
                        return dt;
                    }
                case DataSourceType.TypedDataSet:
                    {
                        // typeName is used only here, to rebuild the typed DataSet.
                        return Utils.ConvertTypedDataSetFromString(sDataSource, XmlReadMode.ReadSchema, typeName);
                    }
                case DataSourceType.WCF:
                    {
                        return Utils.ConvertStringToWCFObject(sDataSource);
                    }
                default:
                    // Handles Other. DataView never appears here, because it is always stored as
                    // DataTable.
                    return Utils.ConvertObjectFromString(sDataSource);
            }
		}
	}
}
