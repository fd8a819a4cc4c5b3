using System;
using System.Runtime.InteropServices;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Chilkat;
using Microsoft.Win32;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using System.Data;
using System.Security.Cryptography;
using System.Linq;

namespace Pelrobex.Utils.Cryptography
{
    // ReSharper disable InconsistentNaming  In interop code we required the name in this format.
    public class RSAHelper
    {
        /// <summary>
        /// required for the RSA helper to function using Chilkat
        /// </summary>
        private const string CHILKAT_UNLOCK_KEY = "CHILKAT_UNLOCK_KEY_PLACEHOLDER";

        /// <summary>
        /// Length of the key we generate using the RSA algorithm
        /// </summary>
        private const int KEY_LENGTH = 2048;
        /// <summary>
        /// Key generator dll wrapper function signatures
        /// </summary>
        [DllImport("RAKy.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string RKeyPd();

        /// <summary>
        /// Determines if the RSA keys have been initialised
        /// </summary>
        public static bool IsInitialised
        {
            // Keys count as set only when both stored columns are non-empty. A NULL column reads
            // as an empty string.
            get
            {
                SysOpts sys_opt = GetSysOpt();
                return sys_opt.PrivateKey != string.Empty && sys_opt.PublicKey != string.Empty;
            }
        }

        /// <summary>
        /// Return the RSA public key for encryption
        /// </summary>
        public static string PublicKey
        {
            get
            {
                return GetSysOpt().PublicKey;
            }
        }

        /// <summary>
        /// Return the RSA private key for decryption
        /// </summary>
        public static string PrivateKey
        {
            get
            {
                // Called for the component unlock it performs; the returned Rsa is unused.
                CreateRSA();
                SysOpts sys_opt = GetSysOpt();

                PrivateKey key = new PrivateKey();
                // The stored private key is an encrypted PEM. Its password comes from the native
                // RKeyPd call, never from the database.
                string password = RKeyPd();
                ChilkatErrorHandler.HandleChilkatResult( key.LoadEncryptedPem( sys_opt.PrivateKey, password ), key );

                // Returned decrypted, as unencrypted PKCS#8 PEM.
                return key.GetPkcs8Pem(); 
            }
        }

    
        /// <summary>
        ///  Method to initialise the keys used to encrypt/decrypt string using the RSA algorithm
        /// </summary>
        public static void InitialiseKeys()
        {
            Rsa rsa = CreateRSA();
            // Key length is in bits.
            ChilkatErrorHandler.HandleChilkatResult(rsa.GenerateKey(KEY_LENGTH), rsa);
      
            // Export the private key and load it into a private key object
            string xmlPrivKey = rsa.ExportPrivateKey();
            PrivateKey privKey = new PrivateKey();
            ChilkatErrorHandler.HandleChilkatResult(privKey.LoadXml(xmlPrivKey), privKey);

            // Get the encrypted PEM
            string pemPrivKeyEncrypted = privKey.GetPkcs8EncryptedPem(RKeyPd());

            PublicKey publicKey = new PublicKey();
            // Export the public key as XML
            string publicKeyString = rsa.ExportPublicKey();
            ChilkatErrorHandler.HandleChilkatResult( publicKey.LoadXml( publicKeyString ), publicKey );

            // Store the keys in the system options
            SysOpts sys_opt = HibernateQuery.RetrieveAll<SysOpts>( SessionBuilderFactory.CurrentBuilder ).FirstOrDefault();

            // Refuses to replace a stored key pair, since values encrypted with it could then no
            // longer be decrypted. The check runs after the key has already been generated.
            ExceptionExtensions.Check<RSAKeyInitialisationException>( !IsInitialised, UtilsRsrc.RSA_KEYS_ALREADY_INITIALISED );
            // The private key is stored as encrypted PKCS#8 PEM. The public key is stored as XML,
            // the form EncryptString imports.
            sys_opt.PrivateKey = pemPrivKeyEncrypted;
            sys_opt.PublicKey = publicKeyString;
            sys_opt.Update();
        }

        /// <summary>
        /// Encrypts a string using RSA algorithm
        /// </summary>
        /// <param name="str">String to encrypt</param>
        /// <returns>The encrypted string</returns>
        public static string EncryptString( string str )
        {
            Rsa rsa = CreateRSA();

            SysOpts sys_opt = GetSysOpt();
            PublicKey pubkey = new PublicKey();
            ChilkatErrorHandler.HandleChilkatResult( rsa.ImportPublicKey( sys_opt.PublicKey ), pubkey );

            // false means the public key encrypts; DecryptString passes true to decrypt with the
            // private key.
            return rsa.EncryptStringENC(str, false);
        }

        /// <summary>
        /// Decrypts a string using RSA algorithm
        /// </summary>
        /// <param name="str">String to decrypt</param>
        /// <returns>The decrypted string</returns>
        public static string DecryptString( string str )
        {
            Rsa rsa = CreateRSA();
            SysOpts sys_opt = GetSysOpt();
            PrivateKey key = new PrivateKey();
            string password = RKeyPd();
            ChilkatErrorHandler.HandleChilkatResult(key.LoadEncryptedPem(sys_opt.PrivateKey,password),key);
            // The Rsa object imports keys as XML, so the decrypted PEM is converted first.
            ChilkatErrorHandler.HandleChilkatResult(rsa.ImportPrivateKey(key.GetXml()), key);
            return rsa.DecryptStringENC(str, true);
        }

        /// <summary>
        /// Create our RSA Object
        /// </summary>
        /// <returns>our rsa object</returns>
        private static Rsa CreateRSA()
        {
            // Every Rsa must be unlocked before use; a failed unlock goes to the error handler.
            Rsa rsa = new Rsa();
            ChilkatErrorHandler.HandleChilkatResult( rsa.UnlockComponent( CHILKAT_UNLOCK_KEY ), rsa);
            return rsa;
        }
        /// <summary>
        /// Retrieves the system options in a way that doesn't use the database framework.
        /// </summary>
        /// <returns>our system option</returns>
        private static SysOpts GetSysOpt()
        {
            using ( DataTable tbl = new PelrobexDataUtils().RetrieveTable( "SYSOPTS" ) )
            {
                // Only the first SYSOPTS row is used, and an empty table throws here.
                DataRow row = tbl.Rows[0];
                
                // Id is always 1 whatever the row holds.
                return new SysOpts()
                           {
                               Id = 1,
                               DbVersion  = row["DBVERSION"].ToString(),
                               PrivateKey = row["PRIVKEY"].ToString(),
                               PublicKey  = row["PUBKEY"].ToString()
                           };

            }
        }
    }
}
