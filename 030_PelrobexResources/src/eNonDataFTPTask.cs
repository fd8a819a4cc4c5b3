/*
 * Lists four FTP task kinds, numbered 1 to 4, converted through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter( typeof( LocalisedEnumConverter ) )]
public enum eNonDataFTPTask
{
    eFTPTaskDownload = 1,
    eFTPTaskUpload = 2,
    eFTPTaskDeleteRemoteFile = 3,
    eFTPTaskDeleteRemoteFolder = 4
}
