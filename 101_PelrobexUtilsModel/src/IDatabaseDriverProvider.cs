/*
 * Picks one SQL driver name from a list of candidate names passed as strings.
 */
namespace Pelrobex.Utils.Model {
    public interface IDatabaseDriverProvider {
        string DetermineSqlDriver(string[] driverProbelist);
    }
}
