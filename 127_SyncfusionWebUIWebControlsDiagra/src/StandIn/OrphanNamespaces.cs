// Namespaces that the files name in a using directive but from which they use no type:
// declared empty here so the directives resolve. Nothing is defined in them.
namespace Syncfusion.Base { }
namespace Syncfusion.Diagram { }
namespace Syncfusion.Diagram.Base { }
namespace Syncfusion.Diagram.UI { }
namespace Syncfusion.Serialization { }
namespace Syncfusion.Shared { }
namespace Syncfusion.Web.UI.WebControls.Diagram.CoreProperties { }
namespace Syncfusion.Web.UI.WebControls.Palettes { }
namespace Syncfusion.Web.UI.WebControls.Selection { }
namespace Syncfusion.Web.UI.WebControls.Shared.CssStyleManager { }
namespace Syncfusion.Web.UI.WebControls.Shared.Services { }
namespace Syncfusion.Web.UI.WebControls.Tools.Web.Resources { }
namespace Syncfusion.Windows.Forms.Diagram.Badges { }
namespace Syncfusion.Windows.Forms.Diagram.Controls { }
namespace Syncfusion.Windows.Forms.Diagram.SplineConnector { }
namespace Syncfusion.Windows.Forms.Tools { }
namespace Syncfusion.Windows.Forms.Tools.Iterator { }
namespace Syncfusion.Workflow { }
