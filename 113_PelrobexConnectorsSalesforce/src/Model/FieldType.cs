/*
 * Salesforce field data types, whose member names match the type strings that
 * MetaDataFlow.ConvertEnum parses.
 */
namespace Pelrobex.Connectors.Salesforce.Model
{
    public enum FieldType
    {
        /// <summary>
        /// The @ prefix lets C# keywords such as string, bool, int and double stand as member
        /// names, so they match the incoming type text exactly.
        /// </summary>
        @string,
        picklist,
        multipicklist,
        combobox,
        reference,
        base64,
        @boolean,
        currency,
        textarea,
        @int,
        @double,
        percent,
        phone,
        id,
        date,
        datetime,
        time,
        //Additional options
        url,
        email,
        encryptedstring,
        datacategorygroupreference,
        location,
        queryresult, 
        anyType,
        address,
        complexvalue
    }
}
