namespace Pelrobex.Data.Model.FileSystem
{
    /// <summary>
    /// Kind of storage a configured file system stands for; stored as its number in FILESYSTEMS.TYPE.
    /// The later names are the ones the runtime factory and the UI use for the same kinds.
    /// </summary>
    public enum FileSystemType
    {
        Local = 0,
        FileSystemObjectStore = 1,
        AWS = 2,
        AWSS3 = 3,
        Azure = 4,
        AzureBlob = 5,
        OneDrive = 6,
        Dropbox = 7,
        Binary = 8,
        FTP = 9,
        GoogleDrive = 10,
        GoogleCloudStorage = 11,

        Default = Local,
        Windows = Local,
        AmazonS3 = AWSS3,
        AzureBlobStorage = AzureBlob
    }
}
