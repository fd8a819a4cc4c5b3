// Missing type (named by the e-mail setup controls, declared nowhere): the SQL Server error numbers they tell apart.
namespace Pelrobex.IManWebUI.Setup
{
    public enum SqlExceptionInfo
    {
        /// <summary>A unique or primary key violation.</summary>
        PRIMARY_KEY_VIOLATION = 2627
    }
}
