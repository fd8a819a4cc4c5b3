/*
 * One named string value; HttpListenContextTransposer exposes it as field "Http.User." plus Name.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Dto
{
    using System;

    [Serializable]
    public class CustomPropertyDto
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
