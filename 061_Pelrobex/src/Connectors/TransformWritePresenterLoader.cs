using System;
using System.IO;
using System.Reflection;

using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using Pelrobex.Resources;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Loads a writer meta extender for a given transform writer type
    /// </summary>
    internal class TransformWritePresenterLoader
    {
        private const string DATA_TRANSFORM_NAMESPACE = "Pelrobex.Data.Transform";

        /// <summary>
        /// Gets an instance of a writer meta extender via the transform writer type e.g. DbWriter
        /// </summary>
        public static ICustomMetaExtender GetMetaExtender(eOutputWriterType writerType)
        {
            // Only the database writer has a meta extender; every other writer type throws
            // NotSupportedException.
            if (writerType == eOutputWriterType.eDBWriter)
            {
                return ObjectLoader.LoadObject<ICustomMetaExtender>(DATA_TRANSFORM_NAMESPACE, "Pelrobex.Data.Transform.Db.DbWriterMetaPresenter");
            }

            throw new NotSupportedException(ConnectorsRsrc.TFM_WRITE_META_LOADER_NOT_SUPPORTED);
        }

        private static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a URI, so escaped characters such as %20 are decoded before the
                // directory is taken.
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }
	}
}
