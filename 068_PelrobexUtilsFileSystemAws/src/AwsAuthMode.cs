namespace Pelrobex.Utils.FileSystem.Aws;

/// <summary>
/// How the S3 and SQS clients authenticate.
/// </summary>
public enum AwsAuthMode
{
    AccessKeys,
    RolesAnywhere
}
