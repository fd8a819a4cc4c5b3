using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;

namespace Pelrobex.Connectors;

/// <summary>
///     This interface specifies the methods & properties to be implemented to allow
///     users to provide custom readers for transforms
/// </summary>
public interface ICustomReader
{
    /// <summary>
    ///     This method returns a list of customer configurable options
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    IList<ReaderOption> GetReaderOptions(string language);

    /// <summary>
    ///     This method requests that the custom reader validates its settings
    /// </summary>
    /// <param name="transformDefinition">the transform that we are validating</param>
    /// <param name="options">the options that the reader providers to dertemind what setttings are configurable</param>
    /// <param name="optionValues">the values of the configurable options</param>
    void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options,
        string[] optionValues);
}
