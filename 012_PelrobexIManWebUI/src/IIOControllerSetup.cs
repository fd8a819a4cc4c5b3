using MediatR;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Defines the essential elements not covered by IViewSetup required to
    /// show a UI that manages an IOController definition.
    /// </summary>
    public interface IIOControllerSetup
    {
        /// <summary>
        /// The IOController definition the UI edits.
        /// </summary>
        IOControllerDefinition IOControllerDefinition { get; set; }

        bool IsBinary { get; set; }

        bool DisplayEncodingMethod { get; set; }

        /// <summary>
        /// Saves the current edits; errors are meant to be reported through ErrorReport.
        /// </summary>
        void Save();

        SaveCallBackControl ErrorReport { get; set; }

        IMediator Mediator { get; set; }

        LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }

        /// <summary>
        /// Raised when the IOController definition changes.
        /// </summary>
        event ControllerChange ControllerChanged;
    }
}
