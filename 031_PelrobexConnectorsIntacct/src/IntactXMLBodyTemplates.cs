/*
 * Request text filled with string.Format: a login envelope, a session envelope, and a readByName
 * function for the envelopes' content.
 */
namespace Pelrobex.Connectors.Intacct
{
    public class IntactXMLBodyTemplates
    {
        /// <summary>
        /// Placeholders: {0} sender id, {1} sender password, {2} control id, {3} user id, {4}
        /// company id, {5} user password, {6} function body.
        /// </summary>
        public static string SESSIONBODYTEMPLATE = @"<?xml version=""1.0"" encoding=""UTF-8""?>
            <request>
              <control>
                <senderid>{0}</senderid>  
            <password>{1}</password>
                <controlid>{2}</controlid>
                <uniqueid>false</uniqueid>
                <dtdversion>3.0</dtdversion>
                <includewhitespace>false</includewhitespace>
              </control>
              <operation>
                <authentication>
                  <login>
                    <userid>{3}</userid>
                    <companyid>{4}</companyid>
                    <password>{5}</password>
                  </login>
                </authentication>
                <content>
                  <function controlid = ""x99876"">
                    {6}
                  </function>
                </content>
              </operation>
            </request> ";

        /// <summary>
        /// Same control block as the login envelope, but authenticated by the session id in {3},
        /// with the function body in {4}.
        /// </summary>
        public static string BODYTEMPLATE = @"<?xml version=""1.0"" encoding=""UTF-8""?>
            <request>
              <control>
                <senderid>{0}</senderid>  
            <password>{1}</password>
                <controlid>{2}</controlid>
                <uniqueid>false</uniqueid>
                <dtdversion>3.0</dtdversion>
                <includewhitespace>false</includewhitespace>
              </control>
              <operation>
                <authentication>
         <sessionid>{3}</sessionid>
      </authentication>
                <content>
                  <function controlid = ""x99876"">
                    {4}
                  </function>
                </content>
              </operation>
            </request> ";

        /// <summary>
        /// {0} is the object name and {1} the keys to read; every field is requested.
        /// </summary>
        public static string READBYNAMETEMPLATE = @"<readByName>
    <object>{0}</object>
    <keys>{1}</keys>
    <fields>*</fields>
</readByName>";
    }
}
