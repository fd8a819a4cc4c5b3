namespace Pelrobex.Data.Model.HttpListenerEndpoints
{
    /// <summary>
    /// This class represents a user with permissions on a webservice endpoint.
    /// </summary>
    public class PermittedWebUserDto
    {
        /// <summary>
        /// Id and display name of a permitted user.
        /// </summary>
        public string UserId { get; set; }
        public string Name { get; set; }
    }
}
