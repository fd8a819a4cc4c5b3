using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web;
using System.Resources;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// The common implementation for all localized strings that abstract the localization concern from the core logic
    /// </summary>
    /// <remarks>
    /// The localized strings are first looked up in the specified resource file path. If the culture information 
    /// file doesn't exist or if the specified culture is not supported the default culture information is loaded from
    /// embedded resources
    /// </remarks>
    public abstract class LocalizationBase
    {
        #region "Fields"

        /// <summary>
        /// The file path to the culture resource
        /// </summary>
        private string resourcePath;

        /// <summary>
        /// The resource collection for the corresponding culture
        /// </summary>
        private Dictionary<string, string> resourcesCollection;

        /// <summary>
        /// The resource collection of default resource for the corresponding culture
        /// </summary>
        private Dictionary<string, string> DefaultresourcesCollection = new Dictionary<string, string>();

        #endregion

        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizationBase"/> object
        /// </summary>
        /// <param name="path">The file path to the culture resource</param>
        /// <param name="resourceName">The type of the resource the instance represents</param>
        /// <param name="culture">The language culture of the resources</param>
        public LocalizationBase(string path, string resourceName, CultureInfo culture)
        {
            // The loaded set compares keys ignoring case, so "Page" and "page" hit the same entry.
            // Two source keys that differ only by case make the Add during loading throw an
            // ArgumentException.
            this.Resources = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
            this.ResourcePath = path;
            this.ResourceName = resourceName;
            // A null culture is resolved once, here, to the UI culture of the constructing thread,
            // so later lookups do not follow changes to that thread's culture.
            this.CurrentCulture = culture ?? CultureInfo.CurrentUICulture;
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets a boolean value representing whether the culture resource file doesn't exist.
        /// </summary>
        protected virtual bool IsDefaultResource { get; set; }

        /// <summary>
        /// Gets the instance of dictionary object containing the resources
        /// </summary>
        protected Dictionary<string, string> Resources
        {
            get
            {
                // Loading is lazy and keyed on an empty set, not on a flag. A source that yields
                // no entries is read again on every access.
                if (this.resourcesCollection.Count == 0)
                {
                    this.LoadResource(this.ResourcePath, this.ResourceName, this.CurrentCulture);
                }

                return this.resourcesCollection;
            }
            private set
            {
                this.resourcesCollection = value;
            }
        }

        /// <summary>
        /// Gets the file path to the culture resource
        /// </summary>
        private string ResourcePath
        {
            get
            {
                return this.resourcePath;
            }
            set
            {
                // Null or empty paths default to the application-relative App_GlobalResources
                // folder.
                this.resourcePath = string.IsNullOrEmpty(value) ? "~/App_GlobalResources" : value;
            }
        }

        /// <summary>
        /// Gets the type of the resource the instance represents
        /// </summary>
        private string ResourceName { get; set; }

        /// <summary>
        /// Gets the language culture of the resources
        /// </summary>
        private CultureInfo CurrentCulture { get; set; }


        /// <summary>
        /// Gets or sets the default path of embedded resources
        /// </summary>
        protected virtual string DefaultPath { get; set; }

        #endregion

        #region "Methods"

        /// <summary>
        /// Gets the value of the resource for the specified key
        /// </summary>
        /// <param name="key">The key of the resource to retrieve</param>
        /// <returns>The value of the resource</returns>
        protected virtual string GetLocalizedString(string key)
        {
            string resourcevalue = string.Empty;

            if (this.Resources.ContainsKey(key))
            {
                resourcevalue = this.Resources[key];
            }
            else
            {
                if (this.DefaultresourcesCollection.Count == 0)
                {
                    // The embedded base name is always DefaultPath plus "GridGrouping", whatever
                    // ResourceName holds. Only this fallback set uses the fixed name.
                    ResourceManager rsManager = new ResourceManager(this.DefaultPath + "GridGrouping",
                        this.GetType().Assembly);

                    // With tryParents true, a missing culture such as hi-IN falls back through its
                    // parent cultures to the neutral resources. It does not fail.
                    using (ResourceSet rs = rsManager.GetResourceSet(CurrentCulture ?? CultureInfo.CurrentUICulture, true, true))
                    {
                        IDictionaryEnumerator de = rs.GetEnumerator();

                        while (de.MoveNext())
                        {
                            // This dictionary uses the default case-sensitive comparer, unlike the
                            // loaded set, so the fallback lookup needs the exact key casing.
                            DefaultresourcesCollection.Add(de.Key.ToString(), de.Value.ToString());
                        }
                    }
                }

                // The indexer throws a KeyNotFoundException when the key is in neither set. No
                // empty-string default reaches the caller in that case.
                resourcevalue = this.DefaultresourcesCollection[key];
            }

            return resourcevalue;
        }

        /// <summary>
        /// Gets all the values from the resource file
        /// </summary>
        /// <returns>Collection representing the resources</returns>
        protected virtual Dictionary<string, string> GetAllValues()
        {
            return this.Resources;
        }

        /// <summary>
        /// Loads and stores the resource in the resource collection for the corresponding culture
        /// </summary>
        /// <param name="resourcePath">The file path to the culture resource</param>
        /// <param name="resourceName">The type of the resource the instance represents</param>
        /// <param name="culture">The language culture of the resources</param>
        private void LoadResource(string resourcePath, string resourceName, CultureInfo culture)
        {
            // Example: path "~/App_GlobalResources", name "GridGrouping" and culture hi-IN give
            // "~/App_GlobalResources/GridGrouping.hi-IN.resx".
            string fullPath = VirtualPathUtility.Combine(VirtualPathUtility.AppendTrailingSlash(resourcePath),
                 resourceName + "." + culture.ToString() + ".resx");
            if (this.CheckFile(fullPath))
            {
                this.ReadFromResxFile(fullPath);
            }
            else
            {
                this.ReadFromDefaultSource(resourceName, culture);
            }
        }

        /// <summary>
        /// To check file exists or not
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool CheckFile(string path)
        {
            string filePath = string.Empty;
            // Without an HTTP context the path stays empty, File.Exists returns false, and loading
            // falls back to the embedded resources.
            if (HttpContext.Current != null)
                filePath = HttpContext.Current.Server.MapPath(this.GetFilePath(path));
            if (File.Exists(filePath))
                return true;
            return false;
        }

        /// <summary>
        /// Read the values from resource file
        /// </summary>
        /// <param name="resourcePath">Path for the particular resource file</param>
        private void ReadFromResxFile(string resourcePath)
        {
            // This is reached only after CheckFile returned true, which needs HttpContext.Current
            // to be non-null.
            ResXResourceReader resxReader = new ResXResourceReader(HttpContext.Current.Server.MapPath(this.GetFilePath(resourcePath)));

            IDictionaryEnumerator explorer = resxReader.GetEnumerator();

            while (explorer.MoveNext())
            {
                // Values are stored through ToString. A null value in the file makes this throw a
                // NullReferenceException.
                this.resourcesCollection.Add(explorer.Key.ToString(), explorer.Value.ToString());
            }
        }

        private string GetFilePath(string path)
        {
            // An app-relative "~/" path is turned into an absolute virtual path before MapPath.
            // Other paths are passed through unchanged.
            if (!VirtualPathUtility.IsAppRelative(path))
                return path;
            else
                return VirtualPathUtility.ToAbsolute(path);
        }

        /// <summary>
        /// Read the values from embedded resource file
        /// </summary>
        /// <param name="resourceName">Name for the particular resource</param>
        /// <param name="culture"> Culture of the user</param>
        private void ReadFromDefaultSource(string resourceName, CultureInfo culture)
        {
            ResourceManager rsManager = new ResourceManager(DefaultPath + resourceName, this.GetType().Assembly);

            using (ResourceSet rs = rsManager.GetResourceSet(culture ?? CultureInfo.CurrentCulture, true, true))
            {
                IDictionaryEnumerator explorer = rs.GetEnumerator();

                while (explorer.MoveNext())
                {
                    this.resourcesCollection.Add(explorer.Key.ToString(), explorer.Value.ToString());
                }
            }

            // The flag is set only on the embedded path. Before the first load it reads false,
            // whichever source will later be used.
            this.IsDefaultResource = true;
        }

        #endregion
    }
}
