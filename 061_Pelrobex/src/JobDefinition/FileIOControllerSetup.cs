/*
 * Turns a transform's IO controller into a file controller with an empty directory and file filter
 * and UTF-8 encoding given by its web name. Write transforms also get defaults for name
 * evaluation, overwriting, the BOM and folder creation.
 */
using System.Text;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
  public class FileIOControllerSetup : IIOControllerSetup
  {
    public const string PROP_CREATE_FOLDER = "autocreatefolder";

    void IIOControllerSetup.InitialiseTransform(TransformDefinition transformDef)
    {
      IOControllerDefinition ctrl = transformDef.IOController;

      ctrl.Type = IOControllerType.eFileController;

      ctrl.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, string.Empty);
      ctrl.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, string.Empty);
      ctrl.SetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD, Encoding.UTF8.WebName);

      // The transform type must already be eWrite before this runs, or the write-only settings are
      // not added.
      if (transformDef.TransformType == TransformTypes.eWrite)
      {
        ctrl.SetProperty(GlobalResources.XML_ATTR_EVALUATE_FILE_NAME, bool.FalseString);
        ctrl.SetProperty(GlobalResources.XML_ATTR_OVERWRITE_EXISTING_FILE, bool.TrueString);
        ctrl.SetProperty(GlobalResources.XML_ATTR_OVERWRTITE_SAMEFILE, bool.FalseString);
        ctrl.SetProperty(GlobalResources.XML_ATTR_UNICODE_WRITE_BOM, bool.FalseString);
        ctrl.SetProperty(PROP_CREATE_FOLDER, bool.FalseString);
      }
    }
  }
}
