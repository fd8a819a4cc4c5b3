/*
 * Holds the role name that every PrincipalPermission demand in these services checks.
 */
namespace Pelrobex.DataService
{
  internal class DataServiceConstants
  {
    public const string WCF_ROLE = "Everyone";
  }
}
