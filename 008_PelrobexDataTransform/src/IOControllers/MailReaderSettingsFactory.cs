/*
 * Builds mail reader settings for a transform from its IO controller options. The job id,
 * transform hash and design mode come straight from the definition, and the folder is copied as
 * given. The preview window and batch cap are parsed as positive integers; when parsing fails they
 * keep the defaults the new settings object already holds.
 */
using System.Globalization;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Mail;

namespace Pelrobex.Data.Transform.IOControllers
{
    internal static class MailReaderSettingsFactory
    {
        public static MailReaderSettings Create(TransformDefinition tfmDef, bool designMode)
        {
            PropertyHelper controller = tfmDef.IOController.Options;
            var settings = new MailReaderSettings
            {
                JobId = tfmDef.JobDefinition.JobId,
                TfmHash = tfmDef.HashCode,
                DesignMode = designMode
            };
            settings.Folder = controller.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FOLDER);
            settings.PreviewWindowDays = PositiveInteger(controller, GlobalResources.XML_ATTR_EMAIL_IO_PREVIEW_WINDOW_DAYS, settings.PreviewWindowDays);
            settings.BatchCap = PositiveInteger(controller, GlobalResources.XML_ATTR_EMAIL_IO_BATCH_SIZE, settings.BatchCap);
            return settings;
        }

        private static int PositiveInteger(PropertyHelper controller, string property, int fallback)
        {
            int value;
            // NumberStyles.None accepts digits only, so "-5", " 7", "1,000" and values too large
            // for int all fall back, as does "0"; "30" gives 30.
            if (!int.TryParse(controller.GetProperty(property), NumberStyles.None, CultureInfo.InvariantCulture, out value) || value <= 0)
            {
                return fallback;
            }
            return value;
        }
    }
}
