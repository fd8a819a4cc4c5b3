/*
 * Turns grid data sources into DataTables, row counts and compact text, and turns that text back
 * into objects. Each "ToString" method serializes into a MemoryStream (DataSet XML,
 * BinaryFormatter, NetDataContractSerializer or DataContractSerializer), and CompressData
 * compresses those bytes and returns them as Base64. Each matching "FromString" method reverses
 * this: DecompressData only decodes the Base64, then a CompressedStreamReader inflates the bytes
 * and the same serializer reads them back. An IDataSource is converted through a select callback
 * that leaves its DataTable in a per-thread static field for the caller to pick up.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Common
{
    #region Using References
	using System;
	using System.Collections.Generic;
    using System.Data;
    using System.Collections;
    using System.Runtime.Serialization.Formatters.Binary;
    using Syncfusion.Web.UI.WebControls.Shared.Common;
    using System.IO;
    using System.ComponentModel;
    using System.Web.UI.WebControls;
    using System.Web.UI;
    #endregion

    using System.Reflection.Emit;
    using System.Runtime.Serialization;
    using System.Reflection;
    using System.Linq;
    /// <summary>
    /// Common utilities.
    /// </summary>
    public class Utils
    {
        #region Static Members
        #region Fields
        /// <summary>
        /// Each thread has its own copy. OnDataSourceViewSelectExecuted writes it and
        /// ConvertIDataSourceToDataTable reads it on the same thread.
        /// </summary>
        [ThreadStatic]
        private static object m_oDataSource;
        #endregion // Fields
        #endregion // Static Members
        
        #region Static Methods
        #region Public
        #endregion // Public
        #region Internal
        internal static DataTable ConvertDataViewToDataTable( DataView dv)
        {
            // Clone copies the schema but no rows, so ImportRow can add only the rows the view
            // exposes, in view order and after its filter.
            DataTable dtResults = dv.Table.Clone();
            foreach( DataRowView drv in dv)
            {
                dtResults.ImportRow( drv.Row);
            }
            return dtResults;
        }
        internal static DataTable ConvertIListToDataTable( IList list)
        {
            // This function is used to convert a generic IList to DataTable.
            // Arguments - list - generic list.
            DataTable dt = new DataTable();
            // i is both the index of the row just added and a marker: columns are created only
            // while reading the first item.
            int i = 0;
            foreach ( object o in list)
            {
                dt.Rows.Add(dt.NewRow());
                // Properties come from each item's runtime type, but columns come only from the
                // first item. A later item with a property name that has no column makes the name
                // indexer throw ArgumentException. An empty list gives a table with no columns and
                // no rows.
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(o);
                foreach ( PropertyDescriptor property in props)
                {
                    string propertyName = property.Name;
                    if ( i == 0)
                    {
                        // DataColumn cannot hold Nullable<T>, so an int? property becomes an int
                        // column, and a null value is stored below as DBNull.
                        Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        DataColumn dc = new DataColumn(propertyName, type);
                        dt.Columns.Add( dc);
                    }

                    dt.Rows[i][propertyName] = property.GetValue( o) ?? DBNull.Value;
                }
                i++;
            }
            return dt;
        }
        internal static DataTable ConvertIDataSourceToDataTable( IDataSource ds)
        {
            DataSourceView dsv = ds.GetView( string.Empty);
            // The view calls OnDataSourceViewSelectExecuted with the selected rows. That callback
            // converts them and stores the table in m_oDataSource.
            dsv.Select( new DataSourceSelectArguments(), new DataSourceViewSelectCallback( OnDataSourceViewSelectExecuted));
			// The field is read right after Select. It holds this select's rows only if the view
			// ran the callback before Select returned; otherwise it holds whatever this thread
			// stored last.
			return m_oDataSource as DataTable;
        }
        internal static string ConvertDataSetToString( object oDataSource, XmlWriteMode xwmMode)
        {
			MemoryStream strSerialize = new MemoryStream();
            ((DataSet)oDataSource).WriteXml( strSerialize, xwmMode);
            return CompressData( strSerialize);
        }
        internal static string ConvertTypedDataSetToString( object oDataSource, XmlWriteMode xwmMode)
        {
            MemoryStream strSerialize = new MemoryStream();
            try
            {
                Type t = oDataSource.GetType();
                // WriteXml is found by reflection on the runtime type, so any object with a
                // matching WriteXml overload works, not only a DataSet.
                MethodInfo mi = t.GetMethod( "WriteXml", new Type[] { typeof( MemoryStream), typeof( XmlWriteMode) });
                mi.Invoke( oDataSource, new object[] { strSerialize, xwmMode});
                // CompressData already closes the stream; the finally block closes it again and
                // still runs if the reflective call throws.
                return CompressData( strSerialize);
            }
            finally
            {
                strSerialize.Close();
				strSerialize.Dispose();
            }
        }
        internal static object ConvertTypedDataSetFromString( string sDataSource, XmlReadMode xrmMode, string typeName)
        {
            object typedDataSource = null;
            try
            {
                MemoryStream strDecompress = Utils.DecompressData( sDataSource);
                CompressedStreamReader objCompressedStreamReaderInstance = new CompressedStreamReader( strDecompress, true);
                byte[] bSerializedStream = objCompressedStreamReaderInstance.ReadToBuffer();
                strDecompress.Close();
                strDecompress.Dispose();
                MemoryStream strSerializedMemoryStream = new MemoryStream( bSerializedStream);
                // The name is made assembly-qualified against App_Code. If the type is not found
                // there, GetType returns null, CreateInstance throws, and the method returns null.
                Type typedDataSourceType = Type.GetType( typeName + ",App_Code");
                typedDataSource = Activator.CreateInstance( typedDataSourceType);
                MethodInfo mi = typedDataSourceType.GetMethod( "ReadXml", new Type[]{typeof(MemoryStream), typeof(XmlReadMode)});
                mi.Invoke( typedDataSource, new object[]{strSerializedMemoryStream, xrmMode});
                // AcceptChanges marks the loaded rows as Unchanged, so later change tracking
                // starts from the restored state rather than treating every row as newly added.
                mi = typedDataSourceType.GetMethod( "AcceptChanges", Type.EmptyTypes);
                mi.Invoke( typedDataSource, new object[0]);
                strSerializedMemoryStream.Close();
                strSerializedMemoryStream.Dispose();
            }
            catch( System.Exception)
            {
            }
            // If an exception is thrown after CreateInstance, the instance is still returned with
            // whatever ReadXml had loaded so far. Any earlier failure returns null.
            return typedDataSource;
        }
        internal static DataSet ConvertDataSetFromString( string sDataSource, XmlReadMode xrmMode)
        {
            // Created before the try, so bad input yields an empty or partly loaded DataSet rather
            // than null.
            DataSet ds = new DataSet();
            try
            {
                MemoryStream strDecompress = Utils.DecompressData( sDataSource);
                CompressedStreamReader objCompressedStreamReaderInstance = new CompressedStreamReader( strDecompress, true);
                byte[] bSerializedStream = objCompressedStreamReaderInstance.ReadToBuffer();
                strDecompress.Close();
                MemoryStream strSerializedMemoryStream = new MemoryStream( bSerializedStream);
                ds.ReadXml( strSerializedMemoryStream, xrmMode);
                ds.AcceptChanges();
                strSerializedMemoryStream.Close();
            }
            catch( System.Exception)
            {
            }
            return ds;
        }
        internal static string ConvertObjectToString( object obj)
        {
            MemoryStream strSerialize = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            // BinaryFormatter needs every object in the graph to be serializable. A
            // SerializationException here is not caught and reaches the caller.
            bf.Serialize( strSerialize, obj);
            return CompressData( strSerialize);
        }
        internal static object ConvertObjectFromString( string sData)
        {
            object obj = null;
            try
            {
                MemoryStream strDecompress = Utils.DecompressData( sData);
                CompressedStreamReader objCompressedStreamReaderInstance = new CompressedStreamReader( strDecompress, true);
                byte[] bSerializedStream = objCompressedStreamReaderInstance.ReadToBuffer();
                strDecompress.Close();
                MemoryStream strSerializedMemoryStream = new MemoryStream( bSerializedStream);
                BinaryFormatter bf = new BinaryFormatter();
                obj = bf.Deserialize( strSerializedMemoryStream);
                strSerializedMemoryStream.Close();
            }
            catch( System.Exception)
            {
            }
            // Null when the text is not valid Base64, cannot be inflated, or cannot be
            // deserialized, because every exception is caught.
            return obj;
        }

        /// <summary>
        /// Builds a Func&lt;targetType&gt; that calls the parameterless constructor of type, so
        /// instances can be created repeatedly without Activator. For example, type Customer with
        /// targetType object gives a Func&lt;object&gt; returning new Customer objects. fullName is
        /// used only in the error message and falls back to type.FullName when null.
        /// </summary>
        internal static Delegate CreateNewInstanceConstructor(Type type, string fullName, Type targetType)
        {
            ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);

            if (ctor == null)
            {
                fullName = fullName ?? type.FullName;
                throw new InvalidOperationException("No constructor found " + fullName);
            }

            DynamicMethod dm = new DynamicMethod("invoke_constructor", targetType, Type.EmptyTypes, false);
            ILGenerator il = dm.GetILGenerator();

            il.Emit(OpCodes.Newobj, ctor);
            if (targetType.IsValueType)
            {
                il.Emit(OpCodes.Box);
            }
            il.Emit(OpCodes.Ret);

            return dm.CreateDelegate(typeof(System.Func<>).MakeGenericType(targetType));
        }

        #region Serialization utils for WCF DataServices
        internal static string ConvertWCFObjectToString(object obj)
        {
            MemoryStream strSerialize = new MemoryStream();
            // A two-column object[,] holds keys in column 0 and values in column 1. Only values in
            // column 1 that are IEnumerable are kept, so a 3-row array with two enumerable values
            // serializes a list of two. Keys are dropped here and written separately by
            // SerializeSourceListKeys.
            if (obj is object[,])
            {
                List<IEnumerable> list = new List<IEnumerable>();
                object[,] sourceList = obj as object[,];

                for (int i = 0; i < sourceList.GetLength(0); i++)
                {
                    if (sourceList[i, 1] is IEnumerable)
                        list.Add(sourceList[i, 1] as IEnumerable);
                }
                obj = list;
            }
            SerializeEntity(obj, strSerialize);
            return CompressData(strSerialize);
        }

        internal static object ConvertStringToWCFObject(string sData)
        {
            object obj = null;
            try
            {
                MemoryStream strDecompress = Utils.DecompressData(sData);
                CompressedStreamReader objCompressedStreamReaderInstance = new CompressedStreamReader(strDecompress, true);
                byte[] bSerializedStream = objCompressedStreamReaderInstance.ReadToBuffer();
                strDecompress.Close();
                MemoryStream strSerializedMemoryStream = new MemoryStream(bSerializedStream);
                obj = Utils.DeserializeEntity(strSerializedMemoryStream);
            }
            catch (System.Exception)
            {
            }
            return obj;
        }

        /// <summary>
        /// Null throws. Returns true for any IQueryable or IPassThroughGroupingResult and false for
        /// everything else, including plain lists.
        /// </summary>
        internal static bool CheckIfAnonymousType(object datasource)
        {
            if (datasource == null)
                throw new ArgumentNullException("datasource");

            IQueryable queryResult = datasource as IQueryable;
            if (queryResult != null)
                return true;

            Syncfusion.Grouping.IPassThroughGroupingResult passthroughResult = datasource as Syncfusion.Grouping.IPassThroughGroupingResult;
            if (passthroughResult != null)
                return true;

            return false;
        }

        internal static bool CheckIfDataContractIsImplemented(object item)
        {
            IEnumerable list = null;
            // For a two-column array, the first IEnumerable value in column 1 is the one
            // inspected.
            if (item is object[,])
            {
                object[,] sourceList = (object[,])item;

                for (int i = 0; i < sourceList.GetLength(0); i++)
                {
                    if (sourceList[i, 1] is IEnumerable)
                    {
                        list = sourceList[i, 1] as IEnumerable;
                        break;
                    }
                }
            }
            if (list == null)
                list = item as IEnumerable;
            // If no row of the array held an IEnumerable, list is the array itself, so this check
            // returns false for it rather than inspecting its cells.
            if (!(list is object[,]))
            {
                IEnumerator enumerator = list.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    // Only the first element's runtime type is checked, and inherit is false, so a
                    // DataContract attribute declared only on a base class does not count. An
                    // empty sequence returns false.
                    object[] attribute = enumerator.Current.GetType().GetCustomAttributes(typeof(DataContractAttribute), false);
                    if (attribute.Length > 0)
                        return true;
                    return false;
                }                
            }                        
            return false;
        }    

        internal static void SerializeEntity(Object entitySource, MemoryStream stream)
        {
            // NetDataContractSerializer writes CLR type information into the stream, so
            // DeserializeEntity can rebuild the graph without being told the type.
            System.Runtime.Serialization.NetDataContractSerializer formatter =
                new System.Runtime.Serialization.NetDataContractSerializer();

            // Serialize the object graph to the stream.
           formatter.Serialize(stream, entitySource);
        }

        internal static object DeserializeEntity(Stream stream)
        {
            System.Runtime.Serialization.NetDataContractSerializer formatter =
                new System.Runtime.Serialization.NetDataContractSerializer();

            // Deserialize the object graph from stream.
            return formatter.Deserialize(stream);
        }

        #region Serialization (Entity Framework without Direct ADO.Net connection)
        // Serialize the SourceListKeys
        internal static string SerializeSourceListKeys(object entitySource)
        {
            object[,] sourceList = (object[,])entitySource;
            // The array has one slot per row and keeps row order, so key i still matches value row
            // i. A key that is not a string leaves null in its slot.
            string[] data = new string[sourceList.GetLength(0)];
            for (int i = 0; i < sourceList.GetLength(0); i++)
            {
                if (sourceList[i, 0] is string)
                    data[i] = sourceList[i, 0] as string;
            }
            MemoryStream strSerialize = new MemoryStream();
            DataContractSerializer serializer = new DataContractSerializer(typeof(string[]));
            serializer.WriteObject(strSerialize, data);
            return CompressData(strSerialize);
        }

        // Deserialize the SourceListKeys
        internal static string[] DeserializeSourceListKeys(string sData)
        {
            object obj = null;
            try
            {
                MemoryStream strDecompress = Utils.DecompressData(sData);
                CompressedStreamReader objCompressedStreamReaderInstance = new CompressedStreamReader(strDecompress, true);
                byte[] bSerializedStream = objCompressedStreamReaderInstance.ReadToBuffer();
                strDecompress.Close();
                MemoryStream strSerializedMemoryStream = new MemoryStream(bSerializedStream);
                DataContractSerializer serializer = new DataContractSerializer(typeof(string[]));
                obj = serializer.ReadObject(strSerializedMemoryStream);
                strSerializedMemoryStream.Close();
            }
            catch (System.Exception)
            {
            }
            // Null if any step failed, since obj keeps its initial value.
            return (string[])obj;
        }
        #endregion // Serialization (Entity Framework without Direct ADO.Net connection)
        #endregion // Serialization utils for WCF DataServices

        internal static int GetTotalRowCount(object DataSource)
        {
            if (DataSource != null)
            {
                // Checked from the most specific source to the most general. A DataTable or
                // DataSet reaches the IListSource branch and reports the count of its list.
                if (DataSource is DataView)
                    return ((DataView) DataSource).Count;
                if (DataSource is IList)
                    return ((IList)DataSource).Count;
                if (DataSource is IListSource)
                    return ((IListSource)DataSource).GetList().Count;
                if (DataSource is ICollection)
                    return ((ICollection)DataSource).Count;
                // Plain sequences are walked to the end to count them, so a single-pass sequence
                // is consumed by this call. Null or non-enumerable sources return 0.
                if (DataSource is IEnumerable)
                {
                    int nCount = 0;
                    IEnumerator enumerator = ((IEnumerable)DataSource).GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        ++nCount;
                    }
                    return nCount;
                }
            }
            return 0;
        }

        #endregion // Internal
        #region Private
        static string CompressData(MemoryStream strSerialize)
        {
            // The cast to int limits the input to int.MaxValue bytes. Position is reset because
            // the serializers leave the stream positioned at its end.
            int nLengthBeforecompress = (int) strSerialize.Length;
            byte[] bAllBytes = new byte[nLengthBeforecompress];
            strSerialize.Position = 0;
            strSerialize.Read(bAllBytes, 0, nLengthBeforecompress);
            // Closes the caller's stream. Callers must not use it after this call.
            strSerialize.Close();
            MemoryStream strCompress = new MemoryStream();
            CompressedStreamWriter objCompressedStreamWriterInstance = new CompressedStreamWriter(strCompress, true, CompressionLevel.Best, false);
            objCompressedStreamWriterInstance.Write(bAllBytes, 0, nLengthBeforecompress, true);
            int nLengthAfterCompress = (int)strCompress.Length;
            byte[] bAllBytesFromCompressedStream = new byte[nLengthAfterCompress];
            strCompress.Position = 0;
            strCompress.Read(bAllBytesFromCompressedStream, 0, nLengthAfterCompress);
            strCompress.Close();
            // Base64 lets the compressed bytes be stored as text. Every FromString method reads
            // such a string through DecompressData.
            return Convert.ToBase64String(bAllBytesFromCompressedStream);
        }
        /// <summary>
        /// Only Base64-decodes. Inflating is left to the CompressedStreamReader that each caller
        /// wraps around the result. Invalid Base64 throws FormatException, which those callers
        /// catch.
        /// </summary>
        static MemoryStream DecompressData(string sData)
        {
            byte[] bAllBytesCompressed = Convert.FromBase64String(sData);
            return new MemoryStream(bAllBytesCompressed);
        }        
		static void OnDataSourceViewSelectExecuted( IEnumerable data)
        {
            // The selected data is wrapped as an IList so ConvertIListToDataTable can build the
            // table. The result is left in the per-thread field for ConvertIDataSourceToDataTable.
            ICollection col = data as ICollection;
            IList list = new Syncfusion.Grouping.CollectionWrapper( col);
            object oDataSource = Utils.ConvertIListToDataTable( list);
            m_oDataSource = oDataSource;
        }
        #endregion // Private
        #endregion // Static Methods
    }
}
