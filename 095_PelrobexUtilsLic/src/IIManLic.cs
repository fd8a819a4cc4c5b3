/*
 * Declares the license-management contract: an awaitable initialisation from a job definition
 * loader, then queries for flags, a number, an error, text and named features.
 */
using System;
using System.Threading.Tasks;

using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// Contract for Management of License restrictions.
    /// </summary>
    public interface IIManLic
    {
        Task Initialise(JobDefinitionLoader jobDefinitionLoader);
        bool[] Flags();

        string Number();

        string Error();
        string VRes(string jd);

        bool HasFeature(string feature);
    }
}
