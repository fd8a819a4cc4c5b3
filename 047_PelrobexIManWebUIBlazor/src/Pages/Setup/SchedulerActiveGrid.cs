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

    /// <summary>
    /// The cells as the stored string, row by row from Monday 00:00; null when every cell is active
    /// (the options' "null when every hour is active").
    /// </summary>
    public static string Serialize(bool[,] cells)
    {
        var chars = new char[TOTAL_CELLS];
        for (int day = 0; day < DAYS; day++)
            for (int slot = 0; slot < SLOTS_PER_DAY; slot++)
                chars[day * SLOTS_PER_DAY + slot] = cells[day, slot] ? ACTIVE_CHAR : BLACKOUT_CHAR;
        return Array.IndexOf(chars, BLACKOUT_CHAR) < 0 ? null : new string(chars);
    }

    /// <summary>The cells of a stored string; an empty or malformed string reads as all active.</summary>
    public static bool[,] Parse(string activeGrid)
    {
        var cells = new bool[DAYS, SLOTS_PER_DAY];
        bool valid = activeGrid != null && activeGrid.Length == TOTAL_CELLS;
        for (int day = 0; day < DAYS; day++)
            for (int slot = 0; slot < SLOTS_PER_DAY; slot++)
                cells[day, slot] = !valid || activeGrid[day * SLOTS_PER_DAY + slot] != BLACKOUT_CHAR;
        return cells;
    }
}
