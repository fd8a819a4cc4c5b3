/*
 * Turns AwsS3Options into an Amazon S3 client: BuildConfig chooses the endpoint, then AuthMode
 * selects the credentials, either static keys or Roles Anywhere.
 */
using System;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Pelrobex.Utils.FileSystem.Common;

namespace Pelrobex.Utils.FileSystem.Aws
{
    public static class AwsS3ClientBuilder
    {
        public static IAmazonS3 Build(AwsS3Options options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));

            var config = BuildConfig(options);

            switch (options.AuthMode)
            {
                case AwsAuthMode.AccessKeys:
                    // Whitespace-only keys count as missing; for example, a SecretKey of " "
                    // throws ArgumentException.
                    if (string.IsNullOrWhiteSpace(options.AccessKey) ||
                        string.IsNullOrWhiteSpace(options.SecretKey))
                        throw new ArgumentException(
                            "AccessKey and SecretKey are required when AuthMode is AccessKeys.", nameof(options));
                    return new AmazonS3Client(
                        new BasicAWSCredentials(options.AccessKey, options.SecretKey),
                        config);

                case AwsAuthMode.RolesAnywhere:
                    return new AmazonS3Client(new RolesAnywhereCredentials(options), config);

                // Any AuthMode value outside the two handled ones throws
                // ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(options), options.AuthMode, "Unsupported AWS auth mode.");
            }
        }

        private static AmazonS3Config BuildConfig(AwsS3Options options)
        {
            var config = new AmazonS3Config();
            // ServiceUrl wins over Region. With a custom endpoint, Region only sets
            // AuthenticationRegion for signing, and ForcePathStyle and UseHttp are applied only in
            // this branch.
            if (!string.IsNullOrWhiteSpace(options.ServiceUrl))
            {
                // MinIO / LocalStack: always set ServiceURL and related path flags.
                config.ServiceURL      = options.ServiceUrl;
                config.ForcePathStyle  = options.ForcePathStyle;
                config.UseHttp         = options.UseHttp;
                if (!string.IsNullOrWhiteSpace(options.Region))
                    config.AuthenticationRegion = options.Region;
            }
            else if (!string.IsNullOrWhiteSpace(options.Region))
            {
                // Without ServiceUrl, Region picks the endpoint by system name, such as
                // "eu-west-1"; with neither set, the SDK's default config is returned.
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(options.Region);
            }
            return config;
        }
    }
}
