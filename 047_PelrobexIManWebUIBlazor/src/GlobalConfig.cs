/*
 * Keeps the environment name in one static, process-wide settable property.
 */
namespace Pelrobex.IManWebUI.Blazor;

public class GlobalConfig
{
	public static string EnvironmentName { get; set; }
}
