/*
 * Converts between FTP server entities and DTOs, encrypting secrets on the way in and decrypting
 * them on the way out. One overload builds a DTO, one builds a new entity, and one copies a DTO
 * onto an existing entity and returns that same instance. On each path, null text fields such as
 * Description or UserName become empty strings.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.Ftp
{
    public static class FtpServerMapper
    {
        /// <summary>
        /// Password is always passed to DecryptString, even when it is empty, with an empty string
        /// as the second argument. The two SSH fields are decrypted only when they are non-empty;
        /// otherwise they come back as empty.
        /// </summary>
        public static Model.Ftp.FtpDto Build(FTPServer ftpServer)
        {
            return new Model.Ftp.FtpDto()
            {
                FTPId = ftpServer.FTPId ?? string.Empty,
                Description = ftpServer.Description ?? string.Empty,
                Address = ftpServer.Address ?? string.Empty,
                UserName = ftpServer.UserName ?? string.Empty,
                Password = Encryption.DecryptString(ftpServer.Password, string.Empty),
                SSHPrivateKey = !String.IsNullOrEmpty(ftpServer.SSHPrivateKey)
                    ? Encryption.DecryptString(ftpServer.SSHPrivateKey, string.Empty)
                    : string.Empty,
                SSHKeyPassword = !String.IsNullOrEmpty(ftpServer.SSHKeyPassword)
                    ? Encryption.DecryptString(ftpServer.SSHKeyPassword, string.Empty)
                    : string.Empty,
                ConnectionType = ftpServer.ConnectionType,
                SSL = ftpServer.SSL,
                ImplicitSSL = ftpServer.ImplicitSSL,
                SSH = ftpServer.SSH,
                Port = ftpServer.Port,
                ConnectTimeOut = ftpServer.ConnectTimeOut,
                IdleTimeOut = ftpServer.IdleTimeOut
            };
        }


        /// <summary>
        /// Password is encrypted whenever it is non-null, so an empty password still goes through
        /// EncryptString. The SSH fields are encrypted only when they are non-empty. For example, a
        /// Password of "" is encrypted, while an SSHPrivateKey of "" is stored as "".
        /// </summary>
        public static FTPServer Build(Model.Ftp.FtpDto ftpServer)
        {
            return new FTPServer()
            {
                FTPId = ftpServer.FTPId ?? string.Empty,
                Description = ftpServer.Description ?? string.Empty,
                Address = ftpServer.Address ?? string.Empty,
                UserName = ftpServer.UserName ?? string.Empty,
                Password = ftpServer.Password != null ? Encryption.EncryptString(ftpServer.Password) : string.Empty,
                SSHPrivateKey = !String.IsNullOrEmpty(ftpServer.SSHPrivateKey)
                    ? Encryption.EncryptString(ftpServer.SSHPrivateKey)
                    : string.Empty,
                SSHKeyPassword = !String.IsNullOrEmpty(ftpServer.SSHKeyPassword)
                    ? Encryption.EncryptString(ftpServer.SSHKeyPassword)
                    : string.Empty,
                ConnectionType = ftpServer.ConnectionType,
                SSL = ftpServer.SSL,
                ImplicitSSL = ftpServer.ImplicitSSL,
                SSH = ftpServer.SSH,
                Port = ftpServer.Port,
                ConnectTimeOut = ftpServer.ConnectTimeOut,
                IdleTimeOut = ftpServer.IdleTimeOut
            };
        }

        /// <summary>
        /// Overwrites every mapped field of the loaded entity, including FTPId. It leaves Version
        /// untouched, so the row's existing version stays on the object for the optimistic lock
        /// check.
        /// </summary>
        public static FTPServer Build(Model.Ftp.FtpDto ftpServer, FTPServer ftpServerDb)
        {
            ftpServerDb.FTPId = ftpServer.FTPId ?? string.Empty;
            ftpServerDb.Description = ftpServer.Description ?? string.Empty;
            ftpServerDb.Address = ftpServer.Address ?? string.Empty;
            ftpServerDb.UserName = ftpServer.UserName ?? string.Empty;
            // A null password replaces the stored value with empty rather than keeping it. An
            // empty SSH key or key password does the same, so an update that omits a secret erases
            // it.
            ftpServerDb.Password = ftpServer.Password != null ? Encryption.EncryptString(ftpServer.Password) : string.Empty;

            ftpServerDb.SSHPrivateKey = !String.IsNullOrEmpty(ftpServer.SSHPrivateKey)
                ? Encryption.EncryptString(ftpServer.SSHPrivateKey)
                : string.Empty;
            ftpServerDb.SSHKeyPassword = !String.IsNullOrEmpty(ftpServer.SSHKeyPassword)
                ? Encryption.EncryptString(ftpServer.SSHKeyPassword)
                : string.Empty;

            ftpServerDb.ConnectionType = ftpServer.ConnectionType;
            ftpServerDb.SSL          = ftpServer.SSL;
            ftpServerDb.ImplicitSSL  = ftpServer.ImplicitSSL;
            ftpServerDb.SSH          = ftpServer.SSH;
            ftpServerDb.Port         = ftpServer.Port;
            ftpServerDb.ConnectTimeOut       = ftpServer.ConnectTimeOut;
            ftpServerDb.IdleTimeOut          = ftpServer.IdleTimeOut;
            return ftpServerDb;
        }
    }

}
