/*
 * Validates a FileSystemDto before it is stored. Id and Description must be present and fit their
 * column lengths of 12 and 60. Type must be a defined enum value. Config must be non-empty JSON.
 * Only when the Config rules pass does a second rule run on the whole DTO, checking that the JSON
 * object has the credential keys Type requires. The failure message for that rule is chosen by
 * Type as well.
 */
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.Data.Repository.FileSystem
{
    public class FileSystemValidator : AbstractValidator<FileSystemDto>
    {
        public FileSystemValidator()
        {
            // Within each rule chain, the first failure stops the chain. For example, an empty Id
            // reports only "FileSystem ID is required", not the length message as well.
            RuleLevelCascadeMode = CascadeMode.Stop;

            RuleFor(x => x.Id)
                .NotEmpty().WithMessage("FileSystem ID is required")
                .MaximumLength(12).WithMessage("FileSystem ID must be 12 characters or less");

            RuleFor(x => x.Description)
                .NotEmpty().WithMessage("Description is required")
                .MaximumLength(60).WithMessage("Description must be 60 characters or less");

            RuleFor(x => x.Type)
                .IsInEnum().WithMessage("FileSystem Type must be a valid value");

            // The DependentRules block runs only if NotEmpty and BeValidJson both pass. That means
            // HaveRequiredConfigProperties never sees empty or malformed text.
            RuleFor(x => x.Config)
                .NotEmpty().WithMessage("Config is required - must contain filesystem credentials")
                .Must(BeValidJson).WithMessage("Config must be valid JSON")
                .DependentRules(() =>
                {
                    // Targets the whole DTO, because the required keys depend on both Type and
                    // Config.
                    RuleFor(x => x)
                        .Must(HaveRequiredConfigProperties)
                        .WithMessage(x => GetConfigValidationMessage(x.Type));
                });
        }
        
        private bool BeValidJson(string config)
        {
            if (string.IsNullOrWhiteSpace(config))
                return false;
                
            try
            {
                // JToken accepts any JSON value. For example, "[1,2]" or "42" passes here, even
                // though the later object check rejects it.
                JToken.Parse(config);
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }
        
        private bool HaveRequiredConfigProperties(FileSystemDto fileSystem)
        {
            try
            {
                // JObject.Parse throws a JsonException when given a non-object such as "[]". The
                // catch below turns that into false.
                JObject config = JObject.Parse(fileSystem.Config);
                
                switch (fileSystem.Type)
                {
                    case FileSystemType.Local:
                        // Keys are matched case-sensitively. {"path":""} fails, and so does
                        // {"path":null}, because a JSON null converts to an empty string.
                        return config["path"] != null && !string.IsNullOrWhiteSpace(config["path"]?.ToString());
                        
                    case FileSystemType.AWSS3:
                        return config["bucket"] != null && !string.IsNullOrWhiteSpace(config["bucket"]?.ToString()) &&
                               config["region"] != null && !string.IsNullOrWhiteSpace(config["region"]?.ToString()) &&
                               config["accessKey"] != null && !string.IsNullOrWhiteSpace(config["accessKey"]?.ToString()) &&
                               config["secretKey"] != null && !string.IsNullOrWhiteSpace(config["secretKey"]?.ToString());
                        
                    case FileSystemType.AzureBlob:
                        return config["storageAccount"] != null && !string.IsNullOrWhiteSpace(config["storageAccount"]?.ToString()) &&
                               config["accountKey"] != null && !string.IsNullOrWhiteSpace(config["accountKey"]?.ToString()) &&
                               config["container"] != null && !string.IsNullOrWhiteSpace(config["container"]?.ToString());
                        
                    case FileSystemType.Dropbox:
                        return config["accessToken"] != null && !string.IsNullOrWhiteSpace(config["accessToken"]?.ToString());
                        
                    case FileSystemType.GoogleDrive:
                        return config["clientId"] != null && !string.IsNullOrWhiteSpace(config["clientId"]?.ToString()) &&
                               config["clientSecret"] != null && !string.IsNullOrWhiteSpace(config["clientSecret"]?.ToString()) &&
                               config["refreshToken"] != null && !string.IsNullOrWhiteSpace(config["refreshToken"]?.ToString());
                        
                    case FileSystemType.FTP:
                        // Port only has to be present. Its value is never checked, so {"port":""}
                        // passes.
                        return config["host"] != null && !string.IsNullOrWhiteSpace(config["host"]?.ToString()) &&
                               config["port"] != null &&
                               config["username"] != null && !string.IsNullOrWhiteSpace(config["username"]?.ToString()) &&
                               config["password"] != null && !string.IsNullOrWhiteSpace(config["password"]?.ToString());
                        
                    default:
                        return true; // No specific requirements for unknown types
                }
            }
            catch (JsonException)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Picks the message with the same Type cases as HaveRequiredConfigProperties, so the
        /// message names exactly the keys that were checked.
        /// </summary>
        private string GetConfigValidationMessage(FileSystemType type)
        {
            return type switch
            {
                FileSystemType.Local => "Config must contain 'path' for Local FileSystem",
                FileSystemType.AWSS3 => "Config must contain 'bucket', 'region', 'accessKey', and 'secretKey' for AWS S3",
                FileSystemType.AzureBlob => "Config must contain 'storageAccount', 'accountKey', and 'container' for Azure Blob Storage",
                FileSystemType.Dropbox => "Config must contain 'accessToken' for Dropbox",
                FileSystemType.GoogleDrive => "Config must contain 'clientId', 'clientSecret', and 'refreshToken' for Google Drive",
                FileSystemType.FTP => "Config must contain 'host', 'port', 'username', and 'password' for FTP/SFTP",
                _ => "Config must contain valid filesystem credentials"
            };
        }
    }
}
