/*
 * Three outcome levels with the implicit values Success 0, Warning 1 and Error 2.
 */
namespace Pelrobex.Utils.Configuration
{
	public enum SecurityChangeResultStatus
	{
		Success,
		Warning,
		Error
	}
}
