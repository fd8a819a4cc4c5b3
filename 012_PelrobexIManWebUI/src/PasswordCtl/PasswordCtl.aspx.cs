/*
 * Password field for web forms and the service that returns a stored password to it. PasswordField
 * fills its text box with spaces, one for each character of the decrypted stored password. It
 * gives the client script an RSA-encrypted, pipe-delimited token that names an entity type, an
 * entity id and a property. PasswordFieldService.GetPassword reverses that token, loads the entity
 * through HibernateQuery, reads the named property by reflection and returns its decrypted value.
 * Token and lookup problems are raised as PasswordTokenException with resource messages.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Runtime.Serialization;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using Pelrobex.IManWebUI.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.PasswordCtl
{
    [Serializable]
    public class PasswordTokenException : Exception, ISerializable
    {
        public PasswordTokenException(string message) : base(message)
        {
        }

        public PasswordTokenException(string message, Exception inner) : base(message, inner)
        {
        }

        protected PasswordTokenException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public class PasswordField : UserControl
    {
        private const string SCRIPT_FILE = "Pelrobex.IManWebUI.PasswordCtl.PasswordCtl.js";
        private const char PASSWORD_REPLACE_CHAR = (char)32;      //  replace space

        /// <summary>
        /// Stored password in encrypted form, as assigned through the Password setter.
        /// ObscuredPassword decrypts it only to measure its length.
        /// </summary>
        private string _password;

        protected Panel PwdOuter;
        protected TextBox PasswordTextBox;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // The box is pre-filled with the placeholder run. The Password getter compares the
            // posted text with this same string to tell an untouched field from a new entry.
            PasswordTextBox.Attributes.Add("value", ObscuredPassword);
            PasswordTextBox.ToolTip = ToolTip;
            PasswordTextBox.MaxLength = MaxLength;

            RegisterScript();
        }

        private void RegisterScript()
        {
            ScriptManager.RegisterClientScriptResource(this, typeof(PasswordField), SCRIPT_FILE);

            // Each instance gets its own client variable named after the panel ClientID. For a
            // panel id X this gives var XPWordCtl = new PWordCtl('X', token). The token lets the
            // client ask the service for this field's value.
            var instantiateScript = 
                $"var {PwdOuter.ClientID}PWordCtl = new PWordCtl('{PwdOuter.ClientID}', '{CreatePasswordRequestToken()}');";

            // The startup key includes the panel ClientID, so several password fields on one page
            // each register their own script.
            var scriptName = PwdOuter.ClientID + "PwdOuterStartup";
            ScriptManager.RegisterStartupScript(this, typeof(PasswordField), scriptName, instantiateScript, true);
        }

        public string Password
        {
            get
            {
                // If the text still equals the placeholder, the stored encrypted value is returned
                // unchanged. Any other text is encrypted fresh. For example, a 5-character stored
                // password shows 5 spaces, and if the box still holds those 5 spaces then
                // _password comes back as it was.
                if (PasswordTextBox.Text == ObscuredPassword) return _password;
                return Encryption.EncryptString(PasswordTextBox.Text);
            }
            set { _password = value; }
        }

        public string EntityType { get; set; }
        public string EntityId { get; set; }
        public string FieldName { get; set; }
        public int MaxLength { get; set; }
        public string ToolTip { get; set; }

        protected string ObscuredPassword
        {
            get
            {
                // Only the length of the decrypted value is used here.
                string myPass = Encryption.DecryptString(_password, string.Empty);
                return new string(PASSWORD_REPLACE_CHAR, myPass.Length);
            }
        }

        private string CreatePasswordRequestToken()
        {
            // The three values are joined into a pipe-delimited string keyed by the service's
            // constants and then RSA-encrypted. GetPassword undoes both steps and reads the same
            // keys.
            return RSAHelper.EncryptString(TextUtil.SerializePipeDelimitedField(
                new Dictionary<string, string>
                {
                    {PasswordFieldService.ENTITY_KEY, EntityType},
                    {PasswordFieldService.VALUE_KEY, EntityId},
                    {PasswordFieldService.FIELD_KEY, FieldName}
                }));
        }
    }

    [AspNetCompatibilityRequirements(
        RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class PasswordFieldService : IPasswordFieldService
    {
        public const string ENTITY_KEY = "Entity";
        public const string VALUE_KEY = "Value";
        public const string FIELD_KEY = "PasswordField";

        public string GetPassword(string passwordRequestToken)
        {
            var decryptedToken = RSAHelper.DecryptString(passwordRequestToken);

            // A null result from the decrypt step is reported as a bad-token
            // PasswordTokenException through ExceptionExtensions.Check.
            ExceptionExtensions.Check<PasswordTokenException>(decryptedToken != null, Exceptions.PASSWORD_SVC_BAD_TOKEN);

            var tokens = DeserialiseStringIntoTokens(decryptedToken);

            // An empty entity id returns an empty password without any database query. The Value
            // key is read with the dictionary indexer, so if that key is missing a
            // KeyNotFoundException is raised rather than the token-name error.
            if (IsEmptyRecord(tokens)) return string.Empty;

            var entity = RetrieveEntity(tokens);

            ExceptionExtensions.Check<PasswordTokenException>(entity != null, Exceptions.PASSWORD_SVC_BAD_ENTITY_VALUE);

            // The token's field name selects a public instance property by reflection. An unknown
            // name yields null, which the check below reports as a bad entity value.
            var property = entity.GetType().GetProperty(GetTokenFromDictionary(tokens, FIELD_KEY));

            ExceptionExtensions.Check<PasswordTokenException>(property != null, Exceptions.PASSWORD_SVC_BAD_ENTITY_VALUE);

            // The property value is converted to a string and decrypted before it is returned.
            return Encryption.DecryptString(property.GetValue(entity, null).ToString(), string.Empty);
        }

        private static bool IsEmptyRecord(Dictionary<string, string> tokens)
        {
            return string.IsNullOrEmpty(tokens[VALUE_KEY]);
        }

        private static Dictionary<string, string> DeserialiseStringIntoTokens(string decryptedToken)
        {
            try
            {
                return TextUtil.DeserializePipeDelimitedString(decryptedToken);
            }
            catch (Exception)
            {
                // Any parse failure is replaced by a token-format error, and the original
                // exception is not attached.
                throw new PasswordTokenException(Exceptions.PASSWORD_SVC_BAD_TOKEN_STRING);
            }
        }

        private static object RetrieveEntity(Dictionary<string, string> tokens)
        {
            try
            {
                // The first attempt passes the entity id as a string.
                return HibernateQuery.Retrieve(SessionBuilderFactory.CurrentBuilder,
                    GetTokenFromDictionary(tokens, ENTITY_KEY), GetTokenFromDictionary(tokens, VALUE_KEY));
            }
            catch (Exception e)
            {
                // Exceptions are matched by their type's simple name. A type mismatch retries with
                // the id converted to int, so "42" becomes 42, and a non-numeric id throws from
                // Convert.ToInt32. A mapping failure becomes a bad-entity error. Anything else is
                // rethrown with its stack intact.
                switch (e.GetType().Name)
                {
                    case "TypeMismatchException":
                        return HibernateQuery.Retrieve(SessionBuilderFactory.CurrentBuilder,
                            GetTokenFromDictionary(tokens, ENTITY_KEY), Convert.ToInt32(GetTokenFromDictionary(tokens, VALUE_KEY)));

                    case "MappingException":
                        throw new PasswordTokenException(Exceptions.PASSWORD_SVC_BAD_ENTITY);
                    default:
                        throw;
                }
            }
        }

        private static string GetTokenFromDictionary(Dictionary<string, string> tokens, string key)
        {
            // A missing key is reported as an invalid token name before the indexer is used.
            ExceptionExtensions.Check<PasswordTokenException>(tokens.ContainsKey(key), Exceptions.PASSWORD_SVC_INVALID_TOKEN_NAME);

            return tokens[key];
        }
    }
}
