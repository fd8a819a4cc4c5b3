/*
 * A persisted file system definition: an Id, a description, a FileSystemType and a config string.
 * FileSystemMapper fills ConfigInternal with encrypted text. Both constructors set empty strings
 * and the Local type as defaults.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.FileSystem
{
    [Serializable]
    public class FileSystemEntity : CRUDDomainObject<FileSystemEntity>
    {
        public FileSystemEntity()
        {
            Initialise();
        }

        public FileSystemEntity(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        public virtual string Id { get; set; }
        public virtual string Description { get; set; }
        public virtual FileSystemType Type { get; set; }
        /// <summary>
        /// Always holds the encrypted form. FileSystemMapper decrypts it into FileSystemDto.Config.
        /// </summary>
        public virtual string ConfigInternal { get; set; }

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The signature is Id alone, even though FileSystemMap keys the table on Id and
            // TenantId.
            return new[] { GetType().GetProperty("Id") };
        }

        private void Initialise()
        {
            Id = string.Empty;
            Description = string.Empty;
            Type = FileSystemType.Local;
            ConfigInternal = string.Empty;
        }
    }
}
