/*
 * Returns the single IAmazonS3 client given to the constructor, so every Create call hands back
 * that same instance.
 */
using Amazon.S3;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws;

public class AwsClientFactory
{
    private readonly IAmazonS3 _client;

    public AwsClientFactory(IAmazonS3 client)
    {
        _client = client;
    }

    public IAmazonS3 Create() => _client;
}
