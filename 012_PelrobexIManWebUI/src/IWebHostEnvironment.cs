namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Provides information about the hosting environment.
    /// </summary>
    internal interface IWebHostEnvironment
    {
        /// <summary>
        /// Both checks are separate members, so an environment may report neither.
        /// </summary>
        bool IsDevelopment();

        bool IsProduction();
    }
}
