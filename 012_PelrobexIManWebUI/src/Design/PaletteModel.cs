/*
 * Builds the model behind a palette of five groups (Transforms, Readers, Connectors, Writers,
 * Tasks), each a list of nodes. GenerateModel is the entry point: it turns the static enum arrays
 * into nodes through GenerateNodes, GenerateReaderNodes and GenerateWriterNodes, and loads each
 * node's SVG icon as text from this assembly's embedded resources. AddCustomConnectors then
 * appends the connectors loaded for the current user's culture. Built-in nodes carry their icon as
 * inline SVG, while custom connector nodes carry a URL to an image handler instead.
 */
using Pelrobex.Connectors;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Pelrobex.IManWebUI.Design
{
    internal class PaletteModel
    {
        private const String SVG_EXT = ".svg";
        /// <summary>
        /// Every node built here, built-in or custom, gets this same limit of one inbound
        /// connection.
        /// </summary>
        private const int MAX_INBOUND_CONNECTIONS = 1;

        /// <summary>
        /// Order in each array is the order the nodes appear in their palette. Each value's name
        /// must match an embedded resource named with the .svg suffix, or that node falls back to
        /// the unknown icon.
        /// </summary>
        private static TransformTypes[] _transformTypes =
        {
            TransformTypes.eMap,
            TransformTypes.eFilter,
            TransformTypes.eFlatten,
            TransformTypes.eHeirarchy,
            TransformTypes.eAggregate,
            TransformTypes.eSort,
            TransformTypes.eTranslate
        };

        private static eInputReaderType[] _readerTypes =
        {
            eInputReaderType.eCSVReader,
            eInputReaderType.eFixedLengthReader,
            eInputReaderType.eXLReader,
            eInputReaderType.eDBReader,
            eInputReaderType.eXMLReader,
            eInputReaderType.eJSONReader,
            eInputReaderType.eHttpRequestReader,
            eInputReaderType.eParameterReader,
            eInputReaderType.eFormURLEncodedReader
        };

        private static eOutputWriterType[] _writerTypes =
        {
            eOutputWriterType.eCSVWriter,
            eOutputWriterType.eFixedLengthWriter,
            eOutputWriterType.eXLWriter,
            eOutputWriterType.eDBWriter,
            eOutputWriterType.eXMLWriter,
            eOutputWriterType.eJSONWriter,
            eOutputWriterType.eFormURLWriter,
            eOutputWriterType.eRedirectWriter
        };

        /// <summary>
        /// Task nodes are built by the same GenerateNodes path as transforms, but they are marked
        /// as entry nodes.
        /// </summary>
        private static TransformTypes[] _taskTypes =
        {
            TransformTypes.eTaskScript,
            TransformTypes.eTaskEmail,
            TransformTypes.eTaskFTP,
            TransformTypes.eTaskFileSystem,
            TransformTypes.eTaskExecute
        };

        /// <summary>
        /// GenerateModel fills this with five palettes in a fixed order.
        /// </summary>
        public List<Palette> Palettes { get; set; }

        /// <summary>
        /// Inline SVG text of the unknown.svg resource, for use where a node has no icon of its
        /// own.
        /// </summary>
        public string UnknownSymbolSVG { get; set; }

        /// <summary>
        /// Reads the embedded icons for every built-in node and queries the current session's
        /// connector list on each call, so the model is built afresh each time rather than cached.
        /// </summary>
        public static PaletteModel GenerateModel()
        {
            return new PaletteModel
            {
                Palettes = new List<Palette>
                {
                    new Palette
                    {
                        // ID and Description are the same literal text for each palette.
                        ID = "Transforms",
                        Description = "Transforms",
                        Nodes = GenerateNodes(_transformTypes, false)
                    },
                    new Palette
                    {
                        ID = "Readers",
                        Description = "Readers",
                        Nodes = AddCustomConnectors(GenerateReaderNodes(), true)
                    },
                    new Palette
                    {
                        ID = "Connectors",
                        Description = "Connectors",
                        Nodes = AddCustomConnectors(new List<PaletteNode>(), false)
                    },
                    new Palette
                    {
                        ID = "Writers",
                        Description = "Writers",
                        Nodes = GenerateWriterNodes()
                    },
                    new Palette
                    {
                        ID = "Tasks",
                        Description = "Tasks",
                        Nodes = GenerateNodes(_taskTypes, true)
                    }
                },
                UnknownSymbolSVG = UnknownIcon()
            };
        }

        /// <summary>
        /// Not guarded: if unknown.svg is missing, the exception reaches the caller, including
        /// callers of ReadSVGImage.
        /// </summary>
        public static string UnknownIcon()
        {
            return GetSVGEmbeddedImage(String.Concat("unknown", SVG_EXT));
        }

        /// <summary>
        /// The enum name is both the node ID and the icon resource name, e.g. TransformTypes.eMap
        /// loads "eMap.svg".
        /// </summary>
        private static List<PaletteNode> GenerateNodes(TransformTypes[] types, bool areEntryNodes)
        {
            return types
                .Select(i => new PaletteNode
                {
                    ID = i.ToString(),
                    IsEntryNode = areEntryNodes,
                    Assembly = String.Empty,
                    Description = ResourceEnumConverter.ConvertToString(i),
                    FormattedType = ResourceEnumConverter.ConvertToString(i),
                    TransformType = i,
                    SerializedImage = ReadSVGImage(i.ToString()),
                    MaxInboundConnections = MAX_INBOUND_CONNECTIONS
                })
                .ToList();
        }

        /// <summary>
        /// Every reader is an entry node. Its TransformType is always eRead, and SubType keeps
        /// the eInputReaderType value as an int.
        /// </summary>
        private static List<PaletteNode> GenerateReaderNodes()
        {
            return _readerTypes
                .Select(i => new PaletteNode
                {
                    ID = i.ToString(),
                    Assembly = String.Empty,
                    IsEntryNode = true,
                    Description = ResourceEnumConverter.ConvertToString(i),
                    FormattedType = ResourceEnumConverter.ConvertToString(i),
                    TransformType = TransformTypes.eRead,
                    SubType = (int)i,
                    SerializedImage = ReadSVGImage(i.ToString()),
                    MaxInboundConnections = MAX_INBOUND_CONNECTIONS
                })
                .ToList();
        }

        /// <summary>
        /// Writers differ from readers in two ways: IsEntryNode is left at its default, and
        /// TransformType is always eWrite. SubType keeps the eOutputWriterType value as an int, so
        /// for example eCSVWriter and eCSVReader share the TransformType field's role but not its
        /// value.
        /// </summary>
        private static List<PaletteNode> GenerateWriterNodes()
        {
            return _writerTypes
                .Select(i => new PaletteNode
                {
                    ID = i.ToString(),
                    Assembly = String.Empty,
                    Description = ResourceEnumConverter.ConvertToString(i),
                    FormattedType = ResourceEnumConverter.ConvertToString(i),
                    TransformType = TransformTypes.eWrite,
                    SubType = (int)i,
                    SerializedImage = ReadSVGImage(i.ToString()),
                    MaxInboundConnections = MAX_INBOUND_CONNECTIONS
                })
                .ToList();
        }

        /// <summary>
        /// Any exception while loading the named icon is swallowed and the unknown icon is returned
        /// instead. This keeps a missing resource for one enum value from failing the whole model.
        /// </summary>
        private static string ReadSVGImage(String resourceName)
        {
            try
            {
                return GetSVGEmbeddedImage(String.Concat(resourceName, SVG_EXT));
            }
            catch (Exception)
            {
                return UnknownIcon();
            }
        }

        /// <summary>
        /// Reads the whole resource stream as text. Both the stream and the reader are disposed
        /// when the method returns, even if reading fails.
        /// </summary>
        private static string GetSVGEmbeddedImage(string svgImage)
        {
            using (Stream resource = ResourceHelper.GetEmbeddedResource(svgImage, typeof(PaletteModel).Assembly))
            using (StreamReader reader = new StreamReader(resource))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Appends to and returns the same list it was given, so the Readers palette lists built-in
        /// readers first and then custom ones. For the Connectors palette the list starts empty.
        /// </summary>
        private static List<PaletteNode> AddCustomConnectors(List<PaletteNode> paletteNodes, bool isReader)
        {
            // Custom readers share the eRead type of the built-in readers, while connectors get
            // their own eCustomConnector type.
            TransformTypes type = isReader ? TransformTypes.eRead : TransformTypes.eCustomConnector;

            // Connectors are sorted by PrettifiedName, so custom nodes appear alphabetically by
            // display name after any nodes already in the list.
            foreach (Connector connector in HttpSessionHelper.DesignerManager.MetaPresenterService.GetLoadedInstance(MembershipHelper.CurrentUserCulture().Name).Connectors
                .OrderBy(i => i.PrettifiedName)
                .ToList())
            {
                // A connector that supports both roles is added to each palette, once when
                // isReader is true and once when it is false.
                if (isReader && connector.SupportsReader || !isReader && connector.SupportsConnector)
                {
                    // The ID joins type and assembly, e.g. "eRead-MyConnector" or
                    // "connector-MyConnector". Custom nodes carry an image Url instead of
                    // SerializedImage, and SubType is a fixed value rather than an enum cast.
                    paletteNodes.Add(new PaletteNode
                    {
                        ID = String.Format("{0}-{1}", type, connector.ShortenedAssemblyName),
                        Assembly = connector.ShortenedAssemblyName,
                        Description = connector.PrettifiedName,
                        FormattedType = String.Concat(isReader ? "Reader - " : "Connector - ", connector.PrettifiedName),
                        IsEntryNode = isReader,
                        TransformType = type,
                        SubType = isReader ? 10 : 0,
                        Url = GenerateUrlForConnectorImage(connector.ShortenedAssemblyName, isReader),
                        MaxInboundConnections = MAX_INBOUND_CONNECTIONS
                    });
                }
            }

            return paletteNodes;
        }

        private static String GenerateUrlForConnectorImage(string assembly, bool isReader)
        {
            // For example, assembly "MyConnector" with isReader true gives
            // "../Design/ConnectorNodeImageRequester.ashx?rdr=True&assm=MyConnector", since a bool
            // formats as True or False.
            return String.Format("{0}?rdr={1}&assm={2}", "../Design/ConnectorNodeImageRequester.ashx", isReader, assembly);
        }

        /// <summary>
        /// Returns false only when the connector supports the connector or reader role and is not
        /// licensed. A connector that supports neither role always passes.
        /// </summary>
        private bool CheckLicenseForNode(Connector connector)
        {
            if (connector.SupportsConnector || connector.SupportsReader)
            {
                if (!connector.IsLicensed)
                {
                    return false;  // skip the node if valid license not available.
                }
            }
            return true;
        }

    }
}
