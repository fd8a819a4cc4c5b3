// Stand-in for DotNetVersionThunk.interop.VersionThunkerClass, the COM server that hosted .NET 4.5 connector
// add-ins out of process. This one loads the add-in into the current process and calls its meta extender
// (and, for readers, its ICustomReader members) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace DotNetVersionThunk.interop
{
    public class VersionThunkerClass
    {
        private readonly Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> _extenders = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void Init()
        {
        }

        public void LoadConnector(ref string assembly)
        {
            string name = Path.GetFileNameWithoutExtension(assembly);
            if (!_assemblies.ContainsKey(name))
            {
                _assemblies.Add(name, Assembly.LoadFrom(Path.GetFullPath(assembly)));
            }
        }

        public bool ImplementsReader(ref string assembly) => FindExtenderType(assembly, true) != null;

        public bool ImplementsPusher(ref string assembly) => FindExtenderType(assembly, false) != null;

        public string LicenseGroup(ref bool isReader, ref string assembly) => (string)Get(isReader, assembly, "LicenseGroup");

        public object ConnectorBitmap(ref bool isReader, ref string assembly)
        {
            object bitmap = Get(isReader, assembly, "ConnectorBitmap");
            if (bitmap is System.Drawing.Image image)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
            return bitmap;
        }

        public object[] CustomRecordAttributes(ref bool isReader, ref string assembly) => ((IEnumerable)Get(isReader, assembly, "CustomRecordAttributes")).Cast<object>().ToArray();

        public object[] CustomFieldAttributes(ref bool isReader, ref string assembly) => ((IEnumerable)Get(isReader, assembly, "CustomFieldAttributes")).Cast<object>().ToArray();

        public void SetConnectorSettings(ref bool isReader, ref object settings, ref string assembly)
        {
            // The settings arrive as the binary-serialised SystemConnectorDTO.
            using (MemoryStream stream = new MemoryStream((byte[])settings))
            {
#pragma warning disable SYSLIB0011
                object connector = new BinaryFormatter().Deserialize(stream);
#pragma warning restore SYSLIB0011
                Set(isReader, assembly, "ConnectorSettings", connector);
            }
        }

        public string GetImportType(ref bool isReader, ref string assembly) => (string)Get(isReader, assembly, "ImportType");

        public string SetImportType(ref bool isReader, ref string assembly, ref string importType)
        {
            Set(isReader, assembly, "ImportType", importType);
            return MetaDataDocumentXml(ref isReader, ref assembly);
        }

        public string MetaDataDocumentXml(ref bool isReader, ref string assembly)
        {
            object document = Get(isReader, assembly, "MetaDataDocument");
            object xml = Call(document, "GenerateXmlDocument");
            return (string)xml.GetType().GetProperty("OuterXml").GetValue(xml);
        }

        public object PermittedImportIds(ref bool isReader, ref string assembly)
        {
            IEnumerable imports = (IEnumerable)Get(isReader, assembly, "PermittedImports");
            return imports.Cast<object>().Select(i => (string)i.GetType().GetProperty("Id").GetValue(i)).ToArray();
        }

        public string PrettifiedConnectorName(ref bool isReader, ref string assembly, ref string language)
        {
            return (string)Call(Extender(isReader, assembly), "PrettifiedConnectorName", language);
        }

        public object ReaderOptions(ref string assembly, ref string language)
        {
            IEnumerable options = (IEnumerable)Call(Extender(true, assembly), "GetReaderOptions", language);
            if (options == null)
            {
                return null;
            }
            return options.Cast<object>().Select(o =>
            {
                string id = (string)o.GetType().GetProperty("Id").GetValue(o);
                string label = (string)o.GetType().GetProperty("Label").GetValue(o);
                ReaderOptInterop opt = new ReaderOptInterop();
                opt.Init(ref id, ref label);
                return opt;
            }).ToArray();
        }

        public void ValidateReaderOptions(ref string assembly, ref string transformDefinitionXml, ref ReaderOptInterop[] options, ref string[] optionValues)
        {
            object extender = Extender(true, assembly);
            MethodInfo validate = extender.GetType().GetMethods().First(m => m.Name == "ValidateSettings" && m.GetParameters().Length == 3);
            ParameterInfo[] parameters = validate.GetParameters();
            // The transform definition is rebuilt from its XML, the options as the add-in's own option type.
            object transformDefinition = Activator.CreateInstance(parameters[0].ParameterType, transformDefinitionXml);
            Type optionType = parameters[1].ParameterType.GetGenericArguments()[0];
            IList optionList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(optionType));
            foreach (ReaderOptInterop option in options)
            {
                optionList.Add(Activator.CreateInstance(optionType, option.Id, option.Label));
            }
            object[] arguments = { transformDefinition, optionList, optionValues };
            Invoke(() => validate.Invoke(extender, arguments));
        }

        private Type FindExtenderType(string assembly, bool reader)
        {
            // As for in-process add-ins: a meta extender that is also a custom reader is the reader extender.
            foreach (Type type in _assemblies[assembly].GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                bool isExtender = type.GetInterfaces().Any(i => i.Name.EndsWith("CustomMetaExtender"));
                bool isReader = type.GetInterfaces().Any(i => i.Name == "ICustomReader");
                if (isExtender && isReader == reader)
                {
                    return type;
                }
            }
            return null;
        }

        private object Extender(bool isReader, string assembly)
        {
            string key = (isReader ? "R:" : "W:") + assembly;
            if (!_extenders.TryGetValue(key, out object extender))
            {
                Type type = FindExtenderType(assembly, isReader) ?? throw new ArgumentException($"Connector not loaded [{assembly}].");
                extender = Activator.CreateInstance(type);
                _extenders.Add(key, extender);
            }
            return extender;
        }

        private object Get(bool isReader, string assembly, string property)
        {
            object extender = Extender(isReader, assembly);
            return Invoke(() => extender.GetType().GetProperty(property).GetValue(extender));
        }

        private void Set(bool isReader, string assembly, string property, object value)
        {
            object extender = Extender(isReader, assembly);
            Invoke(() => { extender.GetType().GetProperty(property).SetValue(extender, value); return null; });
        }

        private static object Call(object target, string method, params object[] args)
        {
            return Invoke(() => target.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(target, args));
        }

        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // The add-in's own exception is what the COM server passed back.
                throw e.InnerException;
            }
        }
    }

    public class ReaderOptInterop
    {
        public string Id { get; private set; }

        public string Label { get; private set; }

        public void Init(ref string id, ref string label)
        {
            Id = id;
            Label = label;
        }
    }
}
