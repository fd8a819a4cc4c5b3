/*
 * Tells whether a storage request failed because its container does not exist, by comparing the
 * error code with the ContainerNotFound name.
 */
using Azure;

namespace Pelrobex.Utils.FileSystem.Cloud.Internal;

internal static class CloudErrors
{
    public static bool IsMissingContainer(RequestFailedException exception)
    {
        return exception.ErrorCode == Azure.Storage.Blobs.Models.BlobErrorCode.ContainerNotFound.ToString();
    }
}
