/*
 * Builds the node palette model for the job designer from fixed enum lists plus the connectors
 * reported by the metadata service. GenerateModel fetches the connector factory once,
 * synchronously, and assembles five palettes in the order Transforms, Readers, Connectors,
 * Writers, Tasks. Built-in nodes take their ID from the enum name and their text from
 * ResourceEnumConverter, with an inline SVG embedded in this assembly and unknown.svg as the
 * fallback. Server connectors are appended sorted by name and point to an image URL instead. Every
 * node allows one inbound connection.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Pelrobex.Utils;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.IManWebUI.Design
{
    public class PaletteModelMapper
    {
        const string SVG_EXT = ".svg";
        /// <summary>
        /// The inbound-link cap given to built-in nodes; custom connector nodes set the same value,
        /// 1, directly.
        /// </summary>
        private const int MAX_INBOUND_CONNECTIONS = 1;

        /// <summary>
        /// These type arrays are read by the palette builders below; GenerateNodes and the reader
        /// and writer builders enumerate them directly. The order of each is the order its nodes appear.
        /// </summary>
        private static TransformTypes[] _transformTypes = { TransformTypes.eMap, TransformTypes.eFilter, TransformTypes.eFlatten, TransformTypes.eHeirarchy, TransformTypes.eAggregate, TransformTypes.eSort, TransformTypes.eTranslate };
        private static eInputReaderType[] _readerTypes = { eInputReaderType.eCSVReader, eInputReaderType.eFixedLengthReader, eInputReaderType.eXLReader, eInputReaderType.eDBReader, eInputReaderType.eXMLReader, eInputReaderType.eJSONReader, eInputReaderType.eHttpRequestReader, eInputReaderType.eParameterReader, eInputReaderType.eFormURLEncodedReader };
        private static eOutputWriterType[] _writerTypes = { eOutputWriterType.eCSVWriter, eOutputWriterType.eFixedLengthWriter, eOutputWriterType.eXLWriter, eOutputWriterType.eDBWriter, eOutputWriterType.eXMLWriter, eOutputWriterType.eJSONWriter, eOutputWriterType.eFormURLWriter, eOutputWriterType.eRedirectWriter };
        private static TransformTypes[] _taskTypes = { TransformTypes.eTaskScript, TransformTypes.eTaskEmail, TransformTypes.eTaskFTP, TransformTypes.eTaskFileSystem, TransformTypes.eTaskExecute };

        internal static Pelrobex.JobDefinition.Model.PaletteModel GenerateModel( IMetaDataClient metaDataClient )
        {
            // RunSync blocks the caller until the metadata call completes, and its single result
            // feeds both the Readers and the Connectors palettes.
            var serverConnectors = AsyncHelpers.RunSync(async () => await metaDataClient.GetConnectorFactory());

            // Transform nodes are not entry nodes while task nodes are. Readers lists the built-in
            // readers first, then server connectors that can read. Connectors starts from an empty
            // list, so it holds only server connectors usable as connectors.
            return new Pelrobex.JobDefinition.Model.PaletteModel
            {
                Palettes = new List<Pelrobex.JobDefinition.Model.Palette>
                {
                    new Pelrobex.JobDefinition.Model.Palette { ID = "Transforms", Description = "Transforms",Nodes = GenerateNodes(_transformTypes,false) },
                    new Pelrobex.JobDefinition.Model.Palette { ID = "Readers", Description = "Readers", Nodes = AddCustomConnectors(serverConnectors, GenerateReaderNodes(), true ) },
                    new Pelrobex.JobDefinition.Model.Palette { ID = "Connectors", Description = "Connectors", Nodes = AddCustomConnectors(serverConnectors, new List<Pelrobex.JobDefinition.Model.PaletteNode>(), false) },
                    new Pelrobex.JobDefinition.Model.Palette { ID = "Writers", Description = "Writers", Nodes = GenerateWriterNodes() },
                    new Pelrobex.JobDefinition.Model.Palette{ID = "Tasks", Description = "Tasks", Nodes = GenerateNodes(_taskTypes,true)}
                },
                UnknownSymbolSVG = UnknownIcon()
            };
        }

        public static string UnknownIcon()
        {
            return GetSVGEmbeddedImage("unknown.svg");
        }

        /// <summary>
        /// Maps each enum value to one node in array order; for example TransformTypes.eMap gives
        /// ID "eMap" and loads the embedded image "eMap.svg".
        /// </summary>
        private static  List<Pelrobex.JobDefinition.Model.PaletteNode> GenerateNodes(TransformTypes[] types, bool areEntryNodes)
        {
            return types.Select( i => 
                new Pelrobex.JobDefinition.Model.PaletteNode
                {
                    ID = i.ToString(), IsEntryNode = areEntryNodes, Assembly = string.Empty, Description = ResourceEnumConverter.ConvertToString(i), FormattedType = ResourceEnumConverter.ConvertToString(i), 
                    TransformType = i, SerializedImage = ReadSVGImage(i.ToString()), MaxInboundConnections = MAX_INBOUND_CONNECTIONS
                }).ToList();
        }

        /// <summary>
        /// All reader nodes share TransformType eRead and are told apart by SubType, the integer
        /// value of the reader enum; each is an entry node.
        /// </summary>
        private static List<Pelrobex.JobDefinition.Model.PaletteNode> GenerateReaderNodes()
        {
            return _readerTypes.Select(i => new Pelrobex.JobDefinition.Model.PaletteNode
                {
                    ID = i.ToString(), Assembly = string.Empty, IsEntryNode = true, Description = ResourceEnumConverter.ConvertToString(i), FormattedType = ResourceEnumConverter.ConvertToString(i),
                    TransformType = TransformTypes.eRead, SubType = (int)i, SerializedImage = ReadSVGImage(i.ToString()), 
                    MaxInboundConnections = MAX_INBOUND_CONNECTIONS
                }).ToList();
        }
        
        /// <summary>
        /// Writers mirror readers with TransformType eWrite, but IsEntryNode keeps its default of
        /// false.
        /// </summary>
        private static List<Pelrobex.JobDefinition.Model.PaletteNode> GenerateWriterNodes()
        {
            return _writerTypes.Select(i => new Pelrobex.JobDefinition.Model.PaletteNode
                {
                    ID = i.ToString(), Assembly = string.Empty, Description = ResourceEnumConverter.ConvertToString(i),FormattedType = ResourceEnumConverter.ConvertToString(i), 
                    TransformType = TransformTypes.eWrite, SubType = (int)i, SerializedImage = ReadSVGImage(i.ToString()), 
                    MaxInboundConnections = MAX_INBOUND_CONNECTIONS
                }).ToList();
        }
        
        /// <summary>
        /// Any exception while loading the named image, such as a missing resource, yields the
        /// unknown icon instead; an exception while loading unknown.svg itself escapes from the
        /// catch.
        /// </summary>
        private static string ReadSVGImage( string resourceName )
        {
            try
            {
                return GetSVGEmbeddedImage(resourceName + SVG_EXT);
            }
            catch(Exception)
            {
                return UnknownIcon();
            }
        }

        /// <summary>
        /// Reads the whole embedded resource from this assembly as text; both the stream and the
        /// reader are disposed on return.
        /// </summary>
        private static string GetSVGEmbeddedImage(string svgImage)
        {
            using (var stream = ResourceHelper.GetEmbeddedResource(svgImage, typeof(PaletteModelMapper).Assembly))
            {
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Appends to and returns the list passed in, so the caller's list is changed. Connectors
        /// are taken in PrettifiedName order and kept when SupportsReader (for readers) or
        /// SupportsConnector (otherwise) is true.
        /// </summary>
        private static List<Pelrobex.JobDefinition.Model.PaletteNode> AddCustomConnectors(ConnectorFactoryInstance connectorFactory, List<Pelrobex.JobDefinition.Model.PaletteNode> paletteNodes, bool isReader )
        {
            var transformType =
                isReader
                    ? TransformTypes.eRead
                    : TransformTypes.eCustomConnector;

            foreach(var item in connectorFactory.Connectors.OrderBy(i => i.PrettifiedName).ToList())
            {
                if( ((isReader && item.SupportsReader) || (!isReader && item.SupportsConnector) ))
                {
                    // For example, a connector with ShortenedAssemblyName "Foo" and name "X"
                    // becomes ID "eRead-Foo", FormattedType "Reader - X" and SubType 10 as a
                    // reader, or "eCustomConnector-Foo", "Connector - X" and SubType 0 otherwise;
                    // its image comes from Url, not SerializedImage.
                    paletteNodes.Add( new Pelrobex.JobDefinition.Model.PaletteNode
                    {
                        ID = $@"{transformType}-{item.ShortenedAssemblyName}", Assembly = item.ShortenedAssemblyName,
                        Description = item.PrettifiedName, FormattedType = ((isReader) ? "Reader - " : "Connector - ") + item.PrettifiedName, 
                        IsEntryNode = isReader, TransformType = transformType, SubType = (isReader) ? 10 : 0, 
                        Url = GenerateUrlForConnectorImage(item.ShortenedAssemblyName, isReader), MaxInboundConnections = 1
                    });
                }
            }
            return paletteNodes;
        }

        private static string GenerateUrlForConnectorImage(string assembly, bool isReader)
        {
            // bool.ToString gives "True" or "False", so it is lowercased: ("Foo", true) yields
            // /metadata/ConnectorImage/Foo?isReader=true.
            return $@"/metadata/ConnectorImage/{assembly}?isReader={isReader.ToString().ToLowerInvariant()}";
        }

        /// <summary>
        /// Returns false only for a connector that supports reader or connector use and is not
        /// licensed; a connector supporting neither counts as allowed.
        /// </summary>
        private bool CheckLicenseForNode( Connector connector )
        {
            if(connector.SupportsConnector || connector.SupportsReader)
            {
                if(!connector.IsLicensed)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
