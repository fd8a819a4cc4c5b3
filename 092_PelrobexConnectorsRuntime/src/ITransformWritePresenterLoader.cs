using Pelrobex.Connectors.Runtime;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Runtime
{
  /// <summary>
  /// Picks the meta extender that writes output of the given writer type.
  /// </summary>
  public interface ITransformWritePresenterLoader
  {
    /// <summary>
    /// Gets a connectors extensibility to be construted (ie for update or create).
    /// </summary>
    /// <param name="writerType">The writer type.</param>
    Pelrobex.Connectors.ICustomMetaExtender GetMetaExtender(eOutputWriterType writerType);
  }
}
