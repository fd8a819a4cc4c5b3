using System;

namespace Pelrobex.JobDefinition
{
  /// <summary>
  /// Setup Hierarchical Input Parameter IO Controller.
  /// </summary>
  public class ParameterIOControllerSetup : IIOControllerSetup
  {
    /// <summary>
    ///Init IO Controller
    /// </summary>
    /// <param name="transformDef"></param>
    public void InitialiseTransform(TransformDefinition transformDef)
    {
      // This overwrites any controller type already set and does not check the transform type.
      transformDef.IOController.Type = Resources.IOControllerType.eParameterController;
    }
  }
}
