namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Types of save call back events.
    /// </summary>
    public enum SaveCallBackEventTypeEnum
    {
        /// <summary> Save call back. </summary>
        CallBackSave,
        /// <summary> Cancel call back. </summary>
        CallBackCancel
    }

    /// <summary>
    /// Delegate definition for save evaluation handlers.
    /// </summary>
    public delegate void SaveEvalDelegate(object sender, SaveCallBackEventArgs e);

    /// <summary>
    /// Delegate definition for VBScript save handlers.
    /// </summary>
    public delegate void VBScriptSaveDelegate(object sender, VBScriptSaveEventArgs e);
}
