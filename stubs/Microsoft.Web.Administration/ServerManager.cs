// Stand-in for IIS's Microsoft.Web.Administration.ServerManager (IIS is not on these machines).
// It keeps application pools, sites, applications and bindings in an applicationHost.config-shaped
// XML file, so what one ServerManager commits the next one reads back. Only the members this code
// base calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        private readonly string _path;
        private readonly XDocument _document;

        /// <summary>The file is &lt;common application data&gt;/inetsrv/applicationHost.config.</summary>
        public ServerManager()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "inetsrv", "applicationHost.config"))
        {
        }

        public ServerManager(string applicationHostConfigurationPath)
        {
            _path = applicationHostConfigurationPath;
            _document = File.Exists(_path) ? XDocument.Load(_path) : new XDocument(new XElement("configuration"));
            ApplicationPools = new ApplicationPoolCollection(this, Section("applicationPools"));
            Sites = new SiteCollection(Section("sites"));
        }

        public ApplicationPoolCollection ApplicationPools { get; }
        public SiteCollection Sites { get; }

        public void CommitChanges()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            _document.Save(_path);
        }

        public void Dispose()
        {
        }

        private XElement Section(string name)
        {
            XElement host = Child(_document.Root, "system.applicationHost");
            return Child(host, name);
        }

        internal static XElement Child(XElement parent, string name)
        {
            XElement child = parent.Element(name);
            if (child == null)
            {
                child = new XElement(name);
                parent.Add(child);
            }
            return child;
        }
    }

    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4
    }

    public enum ProcessModelIdentityType
    {
        LocalSystem = 0,
        LocalService = 1,
        NetworkService = 2,
        SpecificUser = 3,
        ApplicationPoolIdentity = 4
    }

    public sealed class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly ServerManager _manager;
        private readonly XElement _element;

        internal ApplicationPoolCollection(ServerManager manager, XElement element)
        {
            _manager = manager;
            _element = element;
        }

        /// <summary>Null when no pool has that name.</summary>
        public ApplicationPool this[string name]
        {
            get { return this.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            return _element.Elements("add").Select(e => new ApplicationPool(_manager, e)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class ApplicationPool
    {
        private readonly ServerManager _manager;
        private readonly XElement _element;

        internal ApplicationPool(ServerManager manager, XElement element)
        {
            _manager = manager;
            _element = element;
            ProcessModel = new ApplicationPoolProcessModel(ServerManager.Child(element, "processModel"));
        }

        public string Name { get { return (string)_element.Attribute("name"); } }

        public ApplicationPoolProcessModel ProcessModel { get; }

        public bool Enable32BitAppOnWin64
        {
            get { return (bool?)_element.Attribute("enable32BitAppOnWin64") ?? false; }
            set { _element.SetAttributeValue("enable32BitAppOnWin64", value); }
        }

        /// <summary>A configured pool with no recorded state is started, as IIS starts pools automatically.</summary>
        public ObjectState State
        {
            get
            {
                string state = (string)_element.Attribute("state");
                return state == null ? ObjectState.Started : (ObjectState)Enum.Parse(typeof(ObjectState), state);
            }
        }

        // Starting, stopping and recycling act at once in IIS, without CommitChanges.
        public ObjectState Start() { return SetState(ObjectState.Started); }
        public ObjectState Stop() { return SetState(ObjectState.Stopped); }
        public ObjectState Recycle() { return SetState(ObjectState.Started); }

        private ObjectState SetState(ObjectState state)
        {
            _element.SetAttributeValue("state", state.ToString());
            // The whole document is saved here, so edits not yet committed through this
            // ServerManager are written along with the state. In IIS, starting or stopping a pool
            // does not commit pending configuration edits. Recycle also only records Started and
            // saves, where IIS restarts the pool's worker processes.
            _manager.CommitChanges();
            return state;
        }
    }

    public sealed class ApplicationPoolProcessModel
    {
        private readonly XElement _element;

        internal ApplicationPoolProcessModel(XElement element)
        {
            _element = element;
        }

        public ProcessModelIdentityType IdentityType
        {
            get
            {
                string type = (string)_element.Attribute("identityType");
                return type == null ? ProcessModelIdentityType.ApplicationPoolIdentity : (ProcessModelIdentityType)Enum.Parse(typeof(ProcessModelIdentityType), type);
            }
            set { _element.SetAttributeValue("identityType", value.ToString()); }
        }

        public string UserName
        {
            get { return (string)_element.Attribute("userName") ?? string.Empty; }
            set { _element.SetAttributeValue("userName", value); }
        }

        public string Password
        {
            get { return (string)_element.Attribute("password") ?? string.Empty; }
            set { _element.SetAttributeValue("password", value); }
        }

        /// <summary>IIS's default is 20 minutes.</summary>
        public TimeSpan IdleTimeout
        {
            get { string value = (string)_element.Attribute("idleTimeout"); return value == null ? TimeSpan.FromMinutes(20) : TimeSpan.Parse(value); }
            set { _element.SetAttributeValue("idleTimeout", value.ToString()); }
        }
    }

    public sealed class SiteCollection : IEnumerable<Site>
    {
        private readonly XElement _element;

        internal SiteCollection(XElement element)
        {
            _element = element;
        }

        public IEnumerator<Site> GetEnumerator()
        {
            return _element.Elements("site").Select(e => new Site(e)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class Site
    {
        private readonly XElement _element;

        internal Site(XElement element)
        {
            _element = element;
            Bindings = new BindingCollection(ServerManager.Child(element, "bindings"));
        }

        public string Name { get { return (string)_element.Attribute("name"); } }

        public IEnumerable<Application> Applications
        {
            get { return _element.Elements("application").Select(e => new Application(e)).ToList(); }
        }

        public BindingCollection Bindings { get; }
    }

    public sealed class Application
    {
        private readonly XElement _element;

        internal Application(XElement element)
        {
            _element = element;
        }

        public string Path { get { return (string)_element.Attribute("path"); } }
        public string ApplicationPoolName { get { return (string)_element.Attribute("applicationPool"); } }
    }

    public sealed class BindingCollection : IEnumerable<Binding>
    {
        private readonly XElement _element;

        internal BindingCollection(XElement element)
        {
            _element = element;
        }

        public Binding Add(string bindingInformation, byte[] certificateHash, string certificateStoreName)
        {
            // In Microsoft.Web.Administration, this overload makes an https binding. Here no
            // protocol attribute is written, so Protocol reads as empty until a caller sets it.
            XElement binding = new XElement("binding",
                new XAttribute("bindingInformation", bindingInformation),
                new XAttribute("certificateHash", BitConverter.ToString(certificateHash).Replace("-", string.Empty)),
                new XAttribute("certificateStoreName", certificateStoreName));
            _element.Add(binding);
            return new Binding(binding);
        }

        public void Remove(Binding binding)
        {
            binding.Element.Remove();
        }

        public IEnumerator<Binding> GetEnumerator()
        {
            return _element.Elements("binding").Select(e => new Binding(e)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class Binding
    {
        internal Binding(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; }

        public string Protocol
        {
            get { return (string)Element.Attribute("protocol") ?? string.Empty; }
            set { Element.SetAttributeValue("protocol", value); }
        }

        public string BindingInformation { get { return (string)Element.Attribute("bindingInformation") ?? string.Empty; } }
    }
}
