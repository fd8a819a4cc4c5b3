/*
 * Configures an SQS client from the S3 options. A custom service URL takes precedence over a named
 * region, and the credentials are either static access keys or Roles Anywhere session credentials.
 */
using System;
using Amazon;
using Amazon.Runtime;
using Amazon.SQS;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Builds the SQS client that reads S3 event notifications, with the same authentication,
    /// region and service URL as the S3 client.
    /// </summary>
    public static class AwsSqsClientBuilder
    {
        public static IAmazonSQS Build(AwsS3Options options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));

            var config = new AmazonSQSConfig();
            // With a service URL, Region only sets the signing region; the endpoint itself comes
            // from the URL.
            if (!string.IsNullOrWhiteSpace(options.ServiceUrl))
            {
                config.ServiceURL = options.ServiceUrl;
                config.UseHttp = options.UseHttp;
                if (!string.IsNullOrWhiteSpace(options.Region))
                    config.AuthenticationRegion = options.Region;
            }
            else if (!string.IsNullOrWhiteSpace(options.Region))
            {
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(options.Region);
            }

            // Any AuthMode other than AccessKeys uses Roles Anywhere, whose constructor requires a
            // certificate and a Region and throws without them.
            AWSCredentials credentials = options.AuthMode == AwsAuthMode.AccessKeys
                ? new BasicAWSCredentials(options.AccessKey, options.SecretKey)
                : new RolesAnywhereCredentials(options);
            return new AmazonSQSClient(credentials, config);
        }
    }
}
