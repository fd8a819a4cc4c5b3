/*
 * Keeps one server RSA key pair, two auth certificates and an encrypted client-secret blob in the
 * single SYSOPTS row, and uses the key pair to encrypt and decrypt strings. Every member reads
 * that row fresh through GetSysOpt into a SysOptsDto, changes the DTO in memory, and writes all of
 * its columns back through UpdateTable, so nothing is cached between calls. The private key is
 * stored as a password-protected PKCS8 PEM whose password comes from the native RKeyPd export,
 * while the public key is stored as XML. InitialiseKeys must have run before EncryptString,
 * DecryptString or PrivateKey can load a key.
 */
using Newtonsoft.Json;
using Pelrobex.Data.Model.OpenIDDict;
using Pelrobex.Data.Model.SysOpt;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;

namespace Pelrobex.Utils.Windows.Implementation
{
    /// <summary>
    /// Serves four interfaces from one implementation; Decrypt and DecryptLegacyRsa both route to
    /// DecryptString, so every caller shares the one stored key pair.
    /// </summary>
    public class WindowsEncryptProvider : IEncryptProvider, IAuthServerCredentials, IOnPremiseKeyAdmin, IAuthProxyKeyPair
    {
        private const string CHILKAT_UNLOCK_KEY = "<CHILKAT_UNLOCK_KEY>";
        /// <summary>
        /// Key size in bits, passed to GenerateKey when InitialiseKeys creates the pair.
        /// </summary>
        private const int KEY_LENGTH = 2048;
        /// <summary>
        /// Supplies the HTTPS certificate name and its existence flag, and is handed to each new
        /// PelrobexDatabaseUtilities that opens the database connections.
        /// </summary>
        private IConfigurationProvider _configProvider;

        /// <summary>
        /// Falls back to the Windows configuration provider when none is injected.
        /// </summary>
        public WindowsEncryptProvider()
        {
            _configProvider = new WindowsConfigurationProvider();
        }

        /// <summary>
        /// No null check is made here; a null provider only shows up when a member first
        /// dereferences it.
        /// </summary>
        public WindowsEncryptProvider(IConfigurationProvider configurationProvider)
        {
            _configProvider = configurationProvider;
        }

        /// <summary>
        /// Native export whose returned BSTR is marshalled to a string and used as the PEM
        /// password, both when InitialiseKeys encrypts the private key and when PrivateKey and
        /// DecryptString decrypt it, so it must return the same value on every call for a stored
        /// key to load.
        /// </summary>
        [DllImport("RAKy.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string RKeyPd();

        /// <summary>
        /// True only when both key columns are non-empty; GetSysOpt maps a DBNull key column to an
        /// empty string via ToString, so a null column also counts as not initialised.
        /// </summary>
        public bool IsInitialised
        {
            get
            {
                var sysOpt = GetSysOpt();
                return (sysOpt.PrivateKey != string.Empty && sysOpt.PublicKey != string.Empty);
            }
        }

        /// <summary>
        /// GetSysOpt maps DBNull certificate columns to null, so this is true only when both binary
        /// columns hold data.
        /// </summary>
        public bool IsAuthCertificatesInitialised
        {
            get
            {
                var sysOpt = GetSysOpt();
                return (sysOpt.AuthSigningCertificate != null && sysOpt.AuthEncryptionCertificate != null);
            }
        }

        /// <summary>
        /// Any exception from the store lookup, whatever its cause, is read as the certificate
        /// being absent; the loaded certificate itself is discarded.
        /// </summary>
        public bool IsHttpsCertificateInitialised
        {
            get
            {
                string httpsCertificateName = _configProvider.HttpsCertificateName;

                try
                {
                    var certificate = CertificateService.LoadCertificateFromWebHostingStore(httpsCertificateName, null, false);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public string PublicKey
        {
            get { return GetSysOpt().PublicKey; }
        }

        /// <summary>
        /// Returns the private key decrypted to an unprotected PKCS8 PEM, reloading it from the
        /// database on every read.
        /// </summary>
        public string PrivateKey
        {
            get
            {
                // Called only for its unlock step; the returned Rsa object is discarded.
                CreateRSA();
                var sysOpt = GetSysOpt();
                var encPrivKey = new Chilkat.PrivateKey();
                var keyPassword = RKeyPd();
                // A failed parse or decryption of the stored PEM is handed to ChilkatErrorHandler
                // together with the object that failed.
                ChilkatErrorHandler.HandleChilkatResult(encPrivKey.LoadEncryptedPem(sysOpt.PrivateKey, keyPassword), encPrivKey);
                return encPrivKey.GetPkcs8Pem();
            }
        }

        public byte[] AuthSigningCertificate
        {
            get { return GetSysOpt().AuthSigningCertificate; }
        }

        public byte[] AuthEncryptionCertificate
        {
            get { return GetSysOpt().AuthEncryptionCertificate; }
        }

        /// <summary>
        /// Generates the key pair and both auth certificates, ensures an HTTPS certificate exists,
        /// then persists the row in one update.
        /// </summary>
        public void InitialiseKeys()
        {
            var sysOpt = GetSysOpt();
            // The guard expression is the inverse of IsInitialised, so it is true only when at
            // least one of the two key columns is empty.
            ExceptionExtensions.Check<RSAKeyInitialisationException>(!(sysOpt.PrivateKey != string.Empty && sysOpt.PublicKey != string.Empty), WindowsImplementationRsrc.RSA_KEYS_ALREADY_INITIALISED);

            var rsa = CreateRSA();

            // Generate a new RSA key
            ChilkatErrorHandler.HandleChilkatResult(rsa.GenerateKey(KEY_LENGTH), rsa);

            // Export the key as XML
            var xmlPrivateKey = rsa.ExportPrivateKey();

            // The generated key is exported as XML and reloaded here so it can be re-exported as a
            // PKCS8 PEM encrypted with the native password.
            var privateKey = new Chilkat.PrivateKey();
            ChilkatErrorHandler.HandleChilkatResult(privateKey.LoadXml(xmlPrivateKey), privateKey);
            string privKey = privateKey.GetPkcs8EncryptedPem(RKeyPd());

            // This object is only loaded to confirm the exported XML parses; the value stored is
            // the raw XML, which EncryptString later imports directly.
            var publicKey = new Chilkat.PublicKey();
            var xmlPublicKey = rsa.ExportPublicKey();
            ChilkatErrorHandler.HandleChilkatResult(publicKey.LoadXml(xmlPublicKey), publicKey);

            sysOpt.PrivateKey = privKey;
            sysOpt.PublicKey = xmlPublicKey;

            // added separately to allow retrospective implementation without effecting RSA keys
            GenerateAuthCertificate(sysOpt);
            // Runs before UpdateTable, so if certificate creation throws, the new keys and auth
            // certificates are never written and the row keeps its old values.
            GenerateHttpsCertificate();

            UpdateTable(sysOpt);
        }

        /// <summary>
        /// Regenerates both auth certificates together, even if only one was missing, and rewrites
        /// the other columns with the values just read.
        /// </summary>
        public void InitialiseAuthCertificates()
        {
            var sysOpt = GetSysOpt();
            ExceptionExtensions.Check<RSAKeyInitialisationException>(!IsAuthCertificatesInitialised, WindowsImplementationRsrc.AUTH_CERT_KEYS_ALREADY_INITIALISED);

            GenerateAuthCertificate(sysOpt);

            UpdateTable(sysOpt);
        }

        /// <summary>
        /// The guard checks the certificate store, but GenerateHttpsCertificate returns early when
        /// the configuration reports the name exists, so in that combination nothing is created and
        /// no error is raised.
        /// </summary>
        public void InitialiseHttpsCertificate()
        {
            ExceptionExtensions.Check<RSAKeyInitialisationException>(!IsHttpsCertificateInitialised, WindowsImplementationRsrc.HTTPS_CERT_KEYS_ALREADY_INITIALISED);
            GenerateHttpsCertificate();
        }

        /// <summary>
        /// Encrypts with the stored XML public key; a fresh Rsa is created and unlocked for each
        /// call.
        /// </summary>
        public string EncryptString(string str)
        {
            var rsa = CreateRSA();

            var sysOpt = GetSysOpt();

            var publicKey = new Chilkat.PublicKey();
            ChilkatErrorHandler.HandleChilkatResult(rsa.ImportPublicKey(sysOpt.PublicKey), publicKey);

            // false selects the public key, so only DecryptString, which uses the matching private
            // key, can reverse the result.
            return rsa.EncryptStringENC(str, false);
        }

        /// <summary>Legacy RSA ciphertext is decrypted with the same server key.</summary>
        public string DecryptLegacyRsa(string cipherText) => DecryptString(cipherText);

        /// <summary>The auth proxy's ciphertext is decrypted with the same server key.</summary>
        public string Decrypt(string cipherText) => DecryptString(cipherText);

        /// <summary>
        /// Decrypts the stored PEM with the native password, converts it to XML because the Rsa
        /// object imports keys in that form, then decrypts with the private key.
        /// </summary>
        public string DecryptString(string str)
        {
            var rsa = CreateRSA();

            var sysOpt = GetSysOpt();

            var privateKey = new Chilkat.PrivateKey();
            var keyPassword = RKeyPd();
            ChilkatErrorHandler.HandleChilkatResult(privateKey.LoadEncryptedPem(sysOpt.PrivateKey, keyPassword), privateKey);

            ChilkatErrorHandler.HandleChilkatResult(rsa.ImportPrivateKey(privateKey.GetXml()), privateKey);

            // Both this and EncryptString use a freshly created Rsa with unchanged settings, so
            // the text EncryptString returns is accepted here.
            return rsa.DecryptStringENC(str, true);
        }

        /// <summary>
        /// Every operation builds and unlocks its own Rsa instance; no Rsa is kept on the class.
        /// </summary>
        Chilkat.Rsa CreateRSA()
        {
            var rsa = new Chilkat.Rsa();

            // Unlock the Chilkat component
            ChilkatErrorHandler.HandleChilkatResult(rsa.UnlockComponent("<CHILKAT_UNLOCK_CODE>"), rsa);

            return rsa;
        }

        /// <summary>
        /// Replaces both certificate fields on the DTO only; callers must pass it to UpdateTable
        /// for the change to reach the database.
        /// </summary>
        void GenerateAuthCertificate(SysOptsDto sysOpt)
        {
            sysOpt.AuthSigningCertificate = CertificateService.CreateCertificate("Pelrobex Server Signing Certificate", Utils.Model.CertificateType.SigningCertificate);
            sysOpt.AuthEncryptionCertificate = CertificateService.CreateCertificate("Pelrobex Server Encryption Certificate", Utils.Model.CertificateType.EncryptionCertificate);
        }

        /// <summary>
        /// Creates a certificate named after the lower-cased machine name in the store unless the
        /// configuration already reports one; a false result from the store call becomes an
        /// exception.
        /// </summary>
        void GenerateHttpsCertificate()
        {
            if (_configProvider.IsHttpsCertificateNameExist) return;
            if (!CertificateService.CreateAndStoreCertificateInStore(Environment.MachineName.ToLower(), CertificateType.HttpsCertificate, "IMan"))
            {
                throw new Exception("Failed to create and store HTTPS certificate.");
            }
        }

        /// <summary>
        /// Merges with stored secrets: a key whose value is null keeps its previously stored value,
        /// other keys take the new value, and stored keys absent from the input are dropped.
        /// Example: stored {"a":"x","b":"y"}, input {"a":null,"c":"z"} gives {"a":"x","c":"z"}.
        /// </summary>
        public bool UpdateClientSecret(Dictionary<string, string> clientSecrets)
        {
            SysOptsDto sysOpt = GetSysOpt();
            // The list is a snapshot, so the loop below stays independent of the writes it makes
            // into clientSecrets, which is the caller's own dictionary and is changed in place.
            var listNullValues = clientSecrets.Where(a => a.Value == null).ToList();
            // An empty string here also covers a DBNull column, which GetSysOpt turns into an
            // empty string; with nothing stored, null values are serialized as null.
            if (!string.IsNullOrEmpty(sysOpt.APIClientSecret))
            {
                var item = JsonConvert.DeserializeObject<Dictionary<string, string>>(DecryptString(sysOpt.APIClientSecret));
                if (listNullValues.Count() > 0)
                {
                    foreach (var rec in listNullValues)
                    {
                        // A null-valued key with no stored counterpart makes this lookup throw
                        // KeyNotFoundException before anything is saved.
                        clientSecrets[rec.Key] = item[rec.Key]; 
                    }

                }
            }
            // The whole dictionary is stored as indented JSON encrypted with the server public
            // key, replacing the previous blob.
            string json = JsonConvert.SerializeObject(clientSecrets, Formatting.Indented);
            var encryptedString = EncryptString(json);
            sysOpt.APIClientSecret = encryptedString; 
            UpdateTable(sysOpt);
            // Returns true whenever it completes; any failure propagates as an exception rather
            // than a false result.
            return true;
        }

        /// <summary>
        /// Returns the decrypted JSON text as written by UpdateClientSecret; callers deserialize it
        /// themselves.
        /// </summary>
        public string GetClientSecret()
        {
            var sysOpt = GetSysOpt();
            if(sysOpt.APIClientSecret !=null)
            {
               return DecryptString(sysOpt.APIClientSecret);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Reads the first row of SYSOPTS; an empty table makes Rows[0] throw
        /// IndexOutOfRangeException. Text columns go through ToString, so DBNull becomes an empty
        /// string, while binary columns become null.
        /// </summary>
        SysOptsDto GetSysOpt()
        {
            using (var sysOptTable = GetDatabaseUtilities().RetrieveTable("SYSOPTS"))
            {
                DataRow row = sysOptTable.Rows[0];

                var sysOpt = new SysOptsDto()
                {
                    Id = 1, //always 1 for IMAN server
                    DbVersion = row["DBVERSION"].ToString(),
                    PrivateKey = row["PRIVKEY"].ToString(),
                    PublicKey = row["PUBKEY"].ToString(),
                    AuthSigningCertificate = row["AUTHSIGNINGCERTIFICATE"] != DBNull.Value ? (byte[])row["AUTHSIGNINGCERTIFICATE"] : null,
                    AuthEncryptionCertificate = row["AUTHENCRYPTIONCERTIFICATE"] != DBNull.Value ? (byte[])row["AUTHENCRYPTIONCERTIFICATE"] : null,
                    APIClientSecret = row["APIAUTHCLIENTSECRETS"].ToString()
                };
                return sysOpt;
            }
        }

        /// <summary>
        /// Rewrites all six columns of the row matching Id, so the DTO must come from GetSysOpt;
        /// any field left at its default would overwrite the stored value.
        /// </summary>
        void UpdateTable(SysOptsDto sysOpt)
        {
            string DB_VERSION_UPDATE = @"
                UPDATE [dbo].[SYSOPTS] 
                SET [DBVERSION] = @DbVersion, 
                    [PUBKEY] = @PublicKey, 
                    [PRIVKEY] = @PrivateKey, 
                    [AUTHSIGNINGCERTIFICATE] = @AuthSigningCertificate, 
                    [AUTHENCRYPTIONCERTIFICATE] = @AuthEncryptionCertificate,
                    [APIAUTHCLIENTSECRETS] = @ApiAuthClientSecrets
                WHERE [ID] = @Id";

            ExecuteCommand(sysOpt, DB_VERSION_UPDATE);
        }

        /// <summary>
        /// String values use AddWithValue, while the certificate parameters are typed VarBinary
        /// explicitly so a null array can be sent as DBNull with a known column type.
        /// </summary>
        void ExecuteCommand(SysOptsDto sysOpt, string DB_VERSION_UPDATE)
        {
            using (SqlConnection connection = GetIManSqlConnection())
            {
                using (SqlCommand command = new SqlCommand(DB_VERSION_UPDATE, connection))
                {
                    command.Parameters.AddWithValue("@Id", sysOpt.Id);
                    command.Parameters.AddWithValue("@DbVersion", sysOpt.DbVersion);
                    command.Parameters.AddWithValue("@PublicKey", sysOpt.PublicKey);
                    command.Parameters.AddWithValue("@PrivateKey", sysOpt.PrivateKey);
                    command.Parameters.Add("@AuthSigningCertificate", SqlDbType.VarBinary).Value = (object)sysOpt.AuthSigningCertificate ?? DBNull.Value;
                    command.Parameters.Add("@AuthEncryptionCertificate", SqlDbType.VarBinary).Value = (object)sysOpt.AuthEncryptionCertificate ?? DBNull.Value;
                    command.Parameters.AddWithValue("@ApiAuthClientSecrets", sysOpt.APIClientSecret);
                    // The connection from the utilities may already be open, so it is opened only
                    // when closed; the using block disposes it either way.
                    if (connection.State == ConnectionState.Closed) connection.Open();
                    command.ExecuteNonQuery();
                }
                if (connection.State == ConnectionState.Open) connection.Close();
            }
        }

        /// <summary>
        /// Inserts the application only when no row with the same ClientId exists; an existing row
        /// is left untouched and only a console message is written. Null fields are stored as
        /// DBNull.
        /// </summary>
        void CheckAndInsertOpenIddictApplication(OpenIddictApplicationDto application)
        {
            using (SqlConnection connection = GetIManSqlConnection())
            using (SqlCommand command = new SqlCommand("SELECT COUNT(1) FROM OpenIddictApplications WHERE ClientId = @ClientId", connection))
            {
                command.Parameters.AddWithValue("@ClientId", (object)application.ClientId ?? DBNull.Value);
                if (connection.State == ConnectionState.Closed) connection.Open();
                // COUNT returns an int, so the boxed scalar unboxes directly; any value above zero
                // takes the else branch.
                int exists = (int)command.ExecuteScalar();
                if (exists == 0)
                {
                    using (SqlCommand insertCommand = new SqlCommand(@"
            INSERT INTO OpenIddictApplications
            (Id, ApplicationType, ClientId, ClientSecret, ClientType, ConcurrencyToken, ConsentType, DisplayName, DisplayNames, JsonWebKeySet, Permissions, PostLogoutRedirectUris, Properties, RedirectUris, Requirements, Settings)
            VALUES
            (@Id, @ApplicationType, @ClientId, @ClientSecret, @ClientType, @ConcurrencyToken, @ConsentType, @DisplayName, @DisplayNames, @JsonWebKeySet, @Permissions, @PostLogoutRedirectUris, @Properties, @RedirectUris, @Requirements, @Settings)", connection))
                    {
                        insertCommand.Parameters.AddWithValue("@Id", (object)application.Id ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@ApplicationType", (object)application.ApplicationType ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@ClientId", (object)application.ClientId ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@ClientSecret", (object)application.ClientSecret ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@ClientType", (object)application.ClientType ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@ConcurrencyToken", (object)application.ConcurrencyToken ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@ConsentType", (object)application.ConsentType ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@DisplayName", (object)application.DisplayName ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@DisplayNames", (object)application.DisplayNames ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@JsonWebKeySet", (object)application.JsonWebKeySet ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Permissions", (object)application.Permissions ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@PostLogoutRedirectUris", (object)application.PostLogoutRedirectUris ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Properties", (object)application.Properties ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@RedirectUris", (object)application.RedirectUris ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Requirements", (object)application.Requirements ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Settings", (object)application.Settings ?? DBNull.Value);

                        insertCommand.ExecuteNonQuery();
                        Console.WriteLine("Application inserted successfully.");
                    }
                }
                else
                {
                    Console.WriteLine("Application with the given ClientId already exists.");
                }
                if (connection.State == ConnectionState.Open) connection.Close();
            }

        }
        /// <summary>
        /// Upserts by Name: a new scope is inserted with its Id, while an existing one has every
        /// other column overwritten but keeps its Id.
        /// </summary>
        void CheckAndInsertOrUpdateOpenIddictScope(OpenIddictScopeDto scope)
        {
            using (SqlConnection connection = GetIManSqlConnection())
            using (SqlCommand command = new SqlCommand("SELECT COUNT(1) FROM OpenIddictScopes WHERE Name = @Name", connection))
            {
                command.Parameters.AddWithValue("@Name", (object)scope.Name ?? DBNull.Value);
                if (connection.State == ConnectionState.Closed) connection.Open();
                int exists = (int)command.ExecuteScalar();
                if (exists == 0)
                {
                    using (SqlCommand insertCommand = new SqlCommand(@"
            INSERT INTO OpenIddictScopes
            (Id, ConcurrencyToken, Description, Descriptions, DisplayName, DisplayNames, Name, Properties, Resources)
            VALUES
            (@Id, @ConcurrencyToken, @Description, @Descriptions, @DisplayName, @DisplayNames, @Name, @Properties, @Resources)", connection))
                    {
                        insertCommand.Parameters.AddWithValue("@Id", (object)scope.Id ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@ConcurrencyToken", (object)scope.ConcurrencyToken ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Description", (object)scope.Description ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Descriptions", (object)scope.Descriptions ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@DisplayName", (object)scope.DisplayName ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@DisplayNames", (object)scope.DisplayNames ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Name", (object)scope.Name ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Properties", (object)scope.Properties ?? DBNull.Value);
                        insertCommand.Parameters.AddWithValue("@Resources", (object)scope.Resources ?? DBNull.Value);

                        insertCommand.ExecuteNonQuery();
                        Console.WriteLine("Scope inserted successfully.");
                    }
                }
                else
                {
                    using (SqlCommand updateCommand = new SqlCommand(@"
            UPDATE OpenIddictScopes SET
            ConcurrencyToken = @ConcurrencyToken,
            Description = @Description,
            Descriptions = @Descriptions,
            DisplayName = @DisplayName,
            DisplayNames = @DisplayNames,
            Properties = @Properties,
            Resources = @Resources
            WHERE Name = @Name", connection))
                    {
                        updateCommand.Parameters.AddWithValue("@ConcurrencyToken", (object)scope.ConcurrencyToken ?? DBNull.Value);
                        updateCommand.Parameters.AddWithValue("@Description", (object)scope.Description ?? DBNull.Value);
                        updateCommand.Parameters.AddWithValue("@Descriptions", (object)scope.Descriptions ?? DBNull.Value);
                        updateCommand.Parameters.AddWithValue("@DisplayName", (object)scope.DisplayName ?? DBNull.Value);
                        updateCommand.Parameters.AddWithValue("@DisplayNames", (object)scope.DisplayNames ?? DBNull.Value);
                        updateCommand.Parameters.AddWithValue("@Name", (object)scope.Name ?? DBNull.Value);
                        updateCommand.Parameters.AddWithValue("@Properties", (object)scope.Properties ?? DBNull.Value);
                        updateCommand.Parameters.AddWithValue("@Resources", (object)scope.Resources ?? DBNull.Value);

                        updateCommand.ExecuteNonQuery();
                        Console.WriteLine("Scope updated successfully.");
                    }
                }
                if (connection.State == ConnectionState.Open) connection.Close();
            }

        }
        /// <summary>
        /// Each call gets a new connection through a newly built utilities object; callers dispose
        /// it.
        /// </summary>
        SqlConnection GetIManSqlConnection()
        {
            return GetDatabaseUtilities().IntegrationManagerDatabase();
        }

        /// <summary>
        /// A new utilities instance is built on every call from the current configuration provider;
        /// none is cached.
        /// </summary>
        PelrobexDatabaseUtilities GetDatabaseUtilities()
        {
            return new PelrobexDatabaseUtilities(_configProvider);
        }
    }
}
