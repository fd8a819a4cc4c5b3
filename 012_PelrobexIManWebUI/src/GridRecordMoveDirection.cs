namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Directions in which the current grid record can be moved.
    /// </summary>
    public enum GridRecordMoveDirection
    {
        /// <summary>
        /// Values start at 1, so zero matches no direction.
        /// </summary>
        Up = 1,
        Down = 2,
        PageUp = 3,
        PageDown = 4,
    }
}
