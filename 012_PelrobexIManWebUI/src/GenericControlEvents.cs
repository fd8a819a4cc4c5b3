using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Represents an enumeration for a master detail edit button click event.
    /// </summary>
    public enum SaveButtonClickEventType
    {
        /// <summary> Cancel event. </summary>
        CancelClick,
        /// <summary> Save button click event. </summary>
        SaveClick
    }
}

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// The persistence type to control the assumption as mentioned in the DynamicControl.
    /// </summary>
    public enum HandleDynamicControls
    {
        /// <summary> Ignore any dynamically created controls from persisitent operations </summary>
        DontPersist,
        /// <summary> Attempt to establish a record from a dynamically created control if possible
        /// once a persistence operation has been achieved. </summary>
        Persist,
        /// <summary> Throw an error if there are any persisted records which have not been created or
        /// if they have not been claimed. </summary>
        ThrowException
    }
}
