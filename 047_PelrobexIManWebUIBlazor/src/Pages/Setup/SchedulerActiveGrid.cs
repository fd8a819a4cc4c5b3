namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public static class SchedulerActiveGrid
{
    public const int DAYS = 7;
    public const int SLOTS_PER_DAY = 96;
    /// <summary>
    /// 672 = 7 days × 96 slots, and 96 = 24 hours × 4 fifteen-minute slots.
    /// </summary>
    public const int TOTAL_CELLS = 672;
    public const int SLOTS_PER_HOUR = 4;
    public const int HOURS_PER_DAY = 24;
    public const int MINUTES_PER_SLOT = 15;

    private const char ACTIVE_CHAR = '1';
    private const char BLACKOUT_CHAR = '0';
}
