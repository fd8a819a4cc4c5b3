/// <summary>
/// Provides a list of all events that can be triggered on this master page.
/// </summary>
public enum MasterPageEventEnum
{
    /// <summary>
    /// Values start at 1, so a zero value matches no event.
    /// </summary>
    TabStripClicked = 1,
    UserSetupClicked = 2,
    Logout = 3,
}
