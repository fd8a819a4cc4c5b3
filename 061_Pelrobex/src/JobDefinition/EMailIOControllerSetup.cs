/*
 * Turns a transform's IO controller into an email controller and seeds its settings: the host and
 * the from, subject and attachment filters start empty, data is taken as an attachment, and
 * messages stay on the server.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
  internal class EMailIOControllerSetup : IIOControllerSetup
  {
    void IIOControllerSetup.InitialiseTransform(TransformDefinition transformDef)
    {
      IOControllerDefinition ctrl = transformDef.IOController;

      ctrl.Type = IOControllerType.eEmailController;

      ctrl.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST, string.Empty);
      ctrl.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER, string.Empty);
      ctrl.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER, string.Empty);
      ctrl.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER, string.Empty);
      ctrl.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT, bool.TrueString);
      ctrl.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER, bool.FalseString);
    }

  }
}
