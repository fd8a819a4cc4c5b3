/*
 * Seven file system task kinds are numbered 1 to 7 without gaps, and System.ComponentModel
 * converts them through LocalisedEnumConverter.
 */
namespace Pelrobex.Resources;

using System.ComponentModel;

[TypeConverter(typeof(LocalisedEnumConverter))]
public enum eNonDataFileSystemTask
{
    eFileTaskMoveFile = 1,
    eFileTaskDeleteFile = 2,
    eFileTaskCopyFile = 3,
    eFileTaskMoveFolder = 4,
    eFileTaskDeleteFolder = 5,
    eFileTaskUnzipFile = 6,
    eFileTaskZipFile = 7
}
