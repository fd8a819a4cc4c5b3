/*
 * Builds the designer's palette model, which has five groups of node descriptions (transforms,
 * readers, connectors, writers, tasks) and an icon URL for unknown symbols. GenerateModel fetches
 * the connector factory once, synchronously, from the metadata client. It then fills each palette
 * from a fixed enum array or from the factory's connectors. Built-in nodes take their ID and icon
 * name from the enum name and their labels from a resource lookup. Connector nodes are keyed by
 * their shortened assembly name and point at a metadata image endpoint.
 */
using Pelrobex.JobDefinition.Model;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net.Http;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;
using Pelrobex.InternalServices.MetaData.Client;

namespace Pelrobex.InternalServices.Integration.Design
{
    public class PaletteModelMapper
    {
        private const string ICON_BASE_PATH = @"/images/tfm/";
        private const string SVG_EXT = ".svg";
        private const string UNKNOWN_ICON = "unknown";
        private const int MAX_INBOUND_CONNECTIONS = 1;

        /// <summary>
        /// Each array fixes both which enum values get a palette node and the order the nodes
        /// appear in, since the node builders project them with Select in array order.
        /// </summary>
        private readonly static TransformTypes[] _transformTypes = new[] { TransformTypes.eMap, TransformTypes.eFilter, TransformTypes.eFlatten, TransformTypes.eHeirarchy, TransformTypes.eAggregate, TransformTypes.eSort, TransformTypes.eTranslate };

        private readonly static eInputReaderType[] _readerTypes = new[] { eInputReaderType.eCSVReader, eInputReaderType.eFixedLengthReader, eInputReaderType.eXLReader, eInputReaderType.eDBReader, eInputReaderType.eXMLReader, eInputReaderType.eJSONReader, eInputReaderType.eHttpRequestReader, eInputReaderType.eParameterReader, eInputReaderType.eFormURLEncodedReader};

        private readonly static eOutputWriterType[] _writerTypes = new[] { eOutputWriterType.eCSVWriter, eOutputWriterType.eFixedLengthWriter, eOutputWriterType.eXLWriter, eOutputWriterType.eDBWriter, eOutputWriterType.eXMLWriter, eOutputWriterType.eJSONWriter, eOutputWriterType.eFormURLWriter, eOutputWriterType.eRedirectWriter };

        private readonly static TransformTypes[] _taskTypes = new[] { TransformTypes.eTaskScript, TransformTypes.eTaskEmail, TransformTypes.eTaskFTP, TransformTypes.eTaskFileSystem, TransformTypes.eTaskExecute };

        /// <summary>
        /// The connector factory is fetched once and shared by the Readers and Connectors palettes.
        /// The call blocks the current thread until the async metadata request completes.
        /// </summary>
        public static PaletteModel GenerateModel(IMetaDataClient metaDataClient)
        {
            var connectorFactory = Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () =>
            {
                return await metaDataClient.GetConnectorFactory();
            });

            return new PaletteModel()
            {
                Palettes = new List<Palette>
                {
                    new Palette()
                    {
                        // ID and Description carry the same literal for every palette built here.
                        ID = "Transforms",
                        Description = "Transforms",
                        Nodes = GenerateNodes(_transformTypes, false)
                    },
                    new Palette()
                    {
                        ID = "Readers",
                        Description = "Readers",
                        Nodes = AddCustomConnectors(connectorFactory, GenerateReaderNodes(),true)
                    },
                    new Palette()
                    {
                        ID = "Connectors",
                        Description = "Connectors",
                        Nodes = AddCustomConnectors(connectorFactory,new List<PaletteNode>(),false)
                    },
                    new Palette()
                    {
                        ID = "Writers",
                        Description = "Writers",
                        Nodes = GenerateWriterNodes()
                    },
                    new Palette()
                    {
                        ID = "Tasks",
                        Description = "Tasks",
                        Nodes = GenerateNodes(_taskTypes, true)
                    },
                },
                UnknownSymbolUrl = IconUrl(UNKNOWN_ICON)
            };
        }

        /// <summary>
        /// Plain concatenation with no escaping: "eMap" gives "/images/tfm/eMap.svg", and
        /// UNKNOWN_ICON gives "/images/tfm/unknown.svg".
        /// </summary>
        public static string IconUrl(string iconName)
        {
            return $"{ICON_BASE_PATH}{iconName}{SVG_EXT}";
        }

        /// <summary>
        /// Used for both transforms (areEntryNodes false) and tasks (true). The enum value itself
        /// becomes TransformType and SubType is left unset, so the ID and the icon name are both
        /// the enum name, e.g. "eSort".
        /// </summary>
        private static List<PaletteNode> GenerateNodes(TransformTypes[] types, bool areEntryNodes)
        {
            return types.Select(i => new PaletteNode()
            {
                ID = i.ToString(),
                IsEntryNode = areEntryNodes,
                Assembly = string.Empty,
                Description = ResourceEnumConverter.ConvertToString(i),
                FormattedType = ResourceEnumConverter.ConvertToString(i),
                TransformType = i,
                Url = IconUrl(i.ToString()),
                MaxInboundConnections = 1
            }).ToList();
        }

        /// <summary>
        /// Readers are always entry nodes; SubType carries the reader enum as an int so the
        /// built-in readers can share TransformTypes.eRead.
        /// </summary>
        private static List<PaletteNode> GenerateReaderNodes()
        {
            // Each node's ID and icon come from the reader enum name, e.g. eCSVReader gives
            // "/images/tfm/eCSVReader.svg".
            return _readerTypes.Select(i => new PaletteNode()
            {
                ID = i.ToString(),
                Assembly = string.Empty,
                IsEntryNode = true,
                Description = ResourceEnumConverter.ConvertToString(i),
                FormattedType = ResourceEnumConverter.ConvertToString(i),
                TransformType = TransformTypes.eRead,
                SubType = (int)i,
                Url = IconUrl(i.ToString()),
                MaxInboundConnections = 1
            }).ToList();
        }

        /// <summary>
        /// Writers share TransformTypes.eWrite and are told apart by SubType. Unlike readers,
        /// IsEntryNode is not set here, so it keeps the property's default.
        /// </summary>
        private static List<PaletteNode> GenerateWriterNodes()
        {
            return _writerTypes.Select(i => new PaletteNode()
            {
                ID = i.ToString(),
                Assembly = string.Empty,
                Description = ResourceEnumConverter.ConvertToString(i),
                FormattedType = ResourceEnumConverter.ConvertToString(i),
                TransformType = TransformTypes.eWrite,
                SubType = (int)i,
                Url = IconUrl(i.ToString()),
                MaxInboundConnections = 1
            }).ToList();
        }

        /// <summary>
        /// Appends to and returns the same list it is given. For Readers, the custom connectors
        /// therefore follow the built-in reader nodes, while the Connectors palette passes an empty
        /// list.
        /// </summary>
        private static List<PaletteNode> AddCustomConnectors(Pelrobex.Connectors.ConnectorFactoryInstance connectorFactory, List<PaletteNode> paletteNodes, bool isReader)
        {
            // Reader connectors share TransformType.eRead with the built-in readers and are told
            // apart by the eCustomReader subtype and a non-empty Assembly.
            TransformTypes transformType = isReader ? TransformTypes.eRead : TransformTypes.eCustomConnector;

            // Sorting by PrettifiedName lists the custom nodes alphabetically by display name,
            // independent of the factory's own order.
            foreach (var connector in connectorFactory.Connectors.OrderBy(i=>i.PrettifiedName).ToList())
            {
                // A connector can support both roles; it then appears once in Readers and once in
                // Connectors, with IDs "eRead-x" and "eCustomConnector-x", so the two never
                // collide.
                if ((isReader && connector.SupportsReader) || (!isReader && connector.SupportsConnector))
                {
                    // Worked example for a reader-capable connector whose ShortenedAssemblyName is
                    // "x" and PrettifiedName is "Name": ID "eRead-x", FormattedType "Reader -
                    // Name", SubType (int)eCustomReader, and Url
                    // "/metadata/ConnectorImage/x?isReader=true". In the Connectors palette, the
                    // same connector gets ID "eCustomConnector-x", FormattedType "Connector -
                    // Name" and SubType 0.
                    paletteNodes.Add(new PaletteNode()
                    {
                        ID = $"{transformType}-{connector.ShortenedAssemblyName}",
                        Assembly = connector.ShortenedAssemblyName,
                        Description = connector.PrettifiedName,
                        FormattedType = (isReader ? "Reader - " : "Connector - " ) + connector.PrettifiedName,
                        IsEntryNode = isReader,
                        TransformType = transformType,
                        SubType = isReader ? (int)eInputReaderType.eCustomReader : 0,
                        Url = GenerateUrlForConnectorImage(connector.ShortenedAssemblyName, isReader),
                        MaxInboundConnections = 1
                    });
                }
            }

            return paletteNodes;
        }
        /// <summary>
        /// The same assembly can have a separate image per role, because the image is requested
        /// with the isReader flag.
        /// </summary>
        private static string GenerateUrlForConnectorImage(string assembly, bool isReader)
        {
            // bool.ToString yields "True" or "False", so the value is lowercased to give "true" or
            // "false" in the query string. The assembly name is inserted into the path without
            // encoding.
            return $"/metadata/ConnectorImage/{assembly}?isReader={isReader.ToString().ToLowerInvariant()}";
        }
    }
}
