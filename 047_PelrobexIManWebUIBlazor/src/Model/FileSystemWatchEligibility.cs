/*
 * Decides whether a file system can raise file events: null input and types other than AWS S3,
 * Azure Blob Storage and Google Cloud Storage pass, while those three need a JSON config whose
 * "notifications" object is enabled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.IManWebUI.Blazor.Model;

public static class FileSystemWatchEligibility
{
    public static bool CanRaiseFileEvents(FileSystemDto fileSystem)
    {
        if (fileSystem is null)
        {
            return true;
        }

        var isQueueBacked = fileSystem.Type == FileSystemType.AWSS3
                         || fileSystem.Type == FileSystemType.AzureBlobStorage
                         || fileSystem.Type == FileSystemType.GoogleCloudStorage;

        if (!isQueueBacked)
        {
            return true;
        }

        // A blank config holds no notification setup, so a queue-backed store fails here.
        if (string.IsNullOrWhiteSpace(fileSystem.Config))
        {
            return false;
        }

        try
        {
            var configToken = JObject.Parse(fileSystem.Config);
            if (configToken["notifications"] is not JObject notifications)
            {
                return false;
            }

            // A missing or null "enabled" casts to null and fails just as false does.
            if (((bool?)notifications["enabled"]) != true)
            {
                return false;
            }

            // S3 needs "queueUrl", Azure needs "queueName", and Google Cloud Storage passes once
            // enabled.
            return fileSystem.Type switch
            {
                FileSystemType.AWSS3 => !string.IsNullOrWhiteSpace((string)notifications["queueUrl"]),
                FileSystemType.AzureBlobStorage => !string.IsNullOrWhiteSpace((string)notifications["queueName"]),
                _ => true
            };
        }
        catch (JsonException)
        {
            // Config that isn't valid JSON counts as not eligible.
            return false;
        }
    }
}
