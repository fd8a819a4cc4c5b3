/*
 * Carries a stored system connector's settings as a serializable, read-only snapshot. It is filled
 * from a SystemConnector entity, either given directly or fetched by id through HibernateQuery, or
 * from a SerializationInfo stream that GetObjectData wrote. The two serialization paths must use
 * the same SER_FLD keys. Password, auth token and refresh token are held in the form the connector
 * supplies and are decrypted on every property read. The static lookups query connectors by type,
 * and optionally by assembly, and build one DTO per match.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

#endregion

namespace Pelrobex.Utils.DTO
{

    /// <summary>
    /// System Connector DTO
    /// </summary>
    [Serializable]
    public class SystemConnectorDTO : ISerializable
        
    {
        #region Serialization Fields

        /// <summary>
        /// Keys for the serialized stream: GetObjectData writes each one and the deserializing
        /// constructor reads it back. SerializationInfo.GetString throws when a key is missing, so
        /// renaming a key makes streams written under the previous name unreadable.
        /// </summary>
        private const string SER_FLD_SYS_ID = "sersystemid";
        private const string SER_FLD_DESC = "serdesc";
        private const string SER_FLD_USER = "seruserid";
        private const string SER_FLD_CPNY = "sercompany";
        private const string SER_FLD_CONSTR = "serconnstr";
        private const string SER_FLD_ASSEM = "serassem";
        private const string SER_FLD_SYS_TYPE = "sersystemtype";
        private const string SER_FLD_CONNECTOR_VER = "serconnectorver";
        private const string SER_FLD_PWORD = "serpword";
        private const string SER_FLD_AUTH_TKN = "serauthtken";
        private const string SER_FLD_REFRESH_TKN = "serrefreshtkn";
        private const string SER_FLD_AUTH_ID = "serauthid";
        #endregion
        #region Public Constructors and Destructors
        /// <summary>
        ///     Init the DTO with a system connector
        /// </summary>
        public SystemConnectorDTO(SystemConnector connector)
        {

            this.SystemId =     connector.Id;
            this.Description =  connector.Descrption;
            this.UserId =       connector.UserId;
            this.Company =      connector.CompanyId;
            this.ConnectionString = connector.ConnectionString;
            this.Assembly       = connector.CustomAssembly;
            this.SystemType     = connector.ConnectorType;
            this.ConnectorVersion = connector.ConnectorVersion;
            this.AuthorisationId = connector.AuthorisationId;
            // Options is never null: a connector with null or empty Options gets an empty
            // dictionary, and otherwise the stored text is decrypted and split into key/value
            // tokens by ConnectionStringParser.
            if (!string.IsNullOrEmpty(connector.Options))
            {
                this.Options    = new ReadOnlyDictionary<string, string>(ConnectionStringParser.ParseStringIntoTokens(Encryption.DecryptString(connector.Options,string.Empty)));
            }
            else
            {
                this.Options = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            }

            // The secrets go straight into the backing fields rather than through the private
            // setters, so they keep the connector's stored form and are not encrypted a second
            // time; the public getters decrypt them on each read.
            this._password         = connector.Password;
            this._authToken         = connector.AuthToken;
            this._refreshToken      = connector.RefreshToken;
            
        }
        /// <summary>
        ///     Retrieve a system connector by id
        /// </summary>
        /// <param name="systemId">the ID of the system connector</param>
        public SystemConnectorDTO(string systemId)
            : this(
                HibernateQuery.Retrieve<SystemConnector>(SessionBuilderFactory.CurrentBuilder,(object)systemId, true))
        {
        }

        /// <summary>
        /// Deserialize constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public SystemConnectorDTO(SerializationInfo info, StreamingContext context)
        {
            this.Assembly       = info.GetString(SER_FLD_ASSEM);
            this.SystemId       = info.GetString(SER_FLD_SYS_ID);
            this.Description    = info.GetString(SER_FLD_DESC);
            this.UserId         = info.GetString(SER_FLD_USER);
            this.Company        = info.GetString(SER_FLD_CPNY);
            this.ConnectionString = info.GetString(SER_FLD_CONSTR);
            // SystemType travels as the enum name that GetObjectData writes with ToString, and
            // Converter.ConvertTo turns it back into eSystemTypeEnum here.
            this.SystemType     = Converter.ConvertTo<eSystemTypeEnum>(info.GetString(SER_FLD_SYS_TYPE));
            this.ConnectorVersion = info.GetString(SER_FLD_CONNECTOR_VER);
            this.AuthorisationId = info.GetString(SER_FLD_AUTH_ID);

            // The backing fields are restored in the form GetObjectData wrote them, so Password
            // and the tokens decrypt the same way as on the original instance.
            this._password      = info.GetString(SER_FLD_PWORD);
            this._authToken     = info.GetString(SER_FLD_AUTH_TKN);
            this._refreshToken  = info.GetString(SER_FLD_REFRESH_TKN);
            // Options is not among the serialized keys, so a deserialized copy always has an
            // empty, non-null Options dictionary.
            this.Options        = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
        }

        /// <summary>
        /// Writes every property except Options under its SER_FLD key. The secrets are written from
        /// the backing fields, so the stream holds them in stored form rather than as decrypted
        /// text.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            info.AddValue(SER_FLD_ASSEM,    this.Assembly, typeof(string));
            info.AddValue(SER_FLD_SYS_ID,   this.SystemId, typeof (string));
            info.AddValue(SER_FLD_DESC,     this.Description, typeof (string));
            info.AddValue(SER_FLD_USER,     this.UserId, typeof (string));
            info.AddValue(SER_FLD_CPNY,     this.Company, typeof (string));
            info.AddValue(SER_FLD_CONSTR,   this.ConnectionString, typeof(string));
            info.AddValue(SER_FLD_SYS_TYPE, this.SystemType.ToString(), typeof(string));
            info.AddValue(SER_FLD_CONNECTOR_VER, this.ConnectorVersion, typeof(string));
            info.AddValue(SER_FLD_PWORD,    this._password, typeof(string));
            info.AddValue(SER_FLD_AUTH_TKN, this._authToken, typeof(string));
            info.AddValue(SER_FLD_REFRESH_TKN, this._refreshToken, typeof(string));
            info.AddValue(SER_FLD_AUTH_ID, this.AuthorisationId, typeof(string));



        }
        #endregion

        #region Public Properties
        /// <summary>
        ///     Gets the ID.
        /// </summary>
        public string SystemId { get; private set; }

        /// <summary>
        /// Get the description
        /// </summary>
        public string Description { get; private set; }


        public string UserId { get; private set; }

        public string Company { get; private set; }

        public string ConnectionString { get; private set; }

        public eSystemTypeEnum SystemType { get; private set; }

        public string Assembly { get; private set; }

        private string _password;
        public string Password
        {
            // The private setter encrypts a value before storing it, the inverse of this getter,
            // which decrypts again on every access.
            get { return Encryption.DecryptString(this._password, string.Empty); }
            private set { this._password = Encryption.EncryptString(value); }
        }

        private string _authToken;
        public string AuthToken
        {
            get { return Encryption.DecryptString(this._authToken, string.Empty); }
            private set { this._authToken = Encryption.EncryptString(value); }
        }


        private string _refreshToken;
        public string RefreshToken
        {
            get { return Encryption.DecryptString(this._refreshToken, string.Empty); }
            private set { this._refreshToken = Encryption.EncryptString(value); }
        }

        public string AuthorisationId { get; private set; }
        /// <summary>
        /// Options
        /// </summary>
        public ReadOnlyDictionary<string, string> Options { get; private set; }

        public string ConnectorVersion { get; private set; }


        #endregion

        #region Public Methods


        /// <summary>
        /// Return a list of systems by system system tyoe
        /// </summary>
        /// <param name="sysType"></param>
        /// <returns></returns>
        public static List<SystemConnectorDTO> GetSystemsBySystemType(eSystemTypeEnum sysType)
        {
            var dtoList = new List<SystemConnectorDTO>();
            // Materialises the matching connectors, then builds each DTO through the id
            // constructor, which fetches that connector again with HibernateQuery.Retrieve; with
            // no match the result is an empty list.
            HibernateQuery.Query<SystemConnector>(SessionBuilderFactory.CurrentBuilder).Where(t => t.ConnectorType == sysType).ToList().ForEach(item => { dtoList.Add(new SystemConnectorDTO(item.Id)); });

            return dtoList;
        }

        public static List<SystemConnectorDTO> GetSystemsBySystemType(eSystemTypeEnum sysType,string assembly)
        {
            var dtoList = new List<SystemConnectorDTO>();
            // Works like the overload above, but the match is narrowed to connectors whose
            // CustomAssembly equals assembly.
            HibernateQuery.Query<SystemConnector>(SessionBuilderFactory.CurrentBuilder).Where(t => t.ConnectorType == sysType && t.CustomAssembly == assembly).ToList().ForEach(item => { dtoList.Add(new SystemConnectorDTO(item.Id)); });

            return dtoList;
        }
        #endregion

    }
}
