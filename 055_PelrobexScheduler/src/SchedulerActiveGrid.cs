using System;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   The parsed form of a scheduler's weekly active-times window: a
    ///   672-character grid, one cell per 15-minute block (7 days x 96 cells), where
    ///   '1' = active and '0' = blacked out. An empty grid -- or one with no '0' cell --
    ///   parses to "all active".
    /// </summary>
    /// <remarks>
    ///   Pure parse + lookup, no clock: callers read <see cref="IsActive"/> against
    ///   their own "now". An "all active" grid (including an empty one) is represented
    ///   by a null backing string.
    /// </remarks>
    public sealed class SchedulerActiveGrid
    {
        /// <summary>Width of the active-times window: 7 days x 96 fifteen-minute cells.</summary>
        public const int GRID_LENGTH = 7 * 24 * 4;

        private const int DAYS_PER_WEEK = 7;
        private const int CELLS_PER_DAY = 96;
        private const int MINUTES_PER_CELL = 15;

        private const char ACTIVE_CELL = '1';
        private const char BLACKOUT_CELL = '0';

        /// <summary>
        ///   The retained grid text, or null when every cell is active.
        /// </summary>
        private readonly string _cells;

        private SchedulerActiveGrid(string cells)
        {
            _cells = cells;
        }

        /// <summary>True when the scheduler is active at every time (all cells '1', or a null/empty grid).</summary>
        public bool IsAllActive { get { return _cells is null; } }

        /// <summary>
        ///   Parse the scheduler's active-times grid. An empty/null grid and a
        ///   correct-length grid with no '0' cell both yield the AllActive instance;
        ///   a correct-length grid with at least one '0' yields a gated instance.
        /// </summary>
        /// <param name="grid">The 672-char grid ('1' = active, '0' = blacked out); null or empty = all active.</param>
        /// <param name="parsed">The parsed grid (AllActive when the grid is null/empty/all-'1' or invalid).</param>
        /// <returns>False when a non-empty grid is the wrong length or holds a character other than '1'/'0'.</returns>
        public static bool TryParse(string grid, out SchedulerActiveGrid parsed)
        {
            // Set before any return, so every failure path leaves parsed as AllActive, never null.
            parsed = AllActive;
            if (string.IsNullOrEmpty(grid))
                return true;

            // Checking length before content guarantees that IsActive can index any computed cell,
            // from 0 to 671.
            if (grid.Length != GRID_LENGTH)
                return false;

            // Any other character, whitespace included, rejects the whole grid, and the caller
            // then treats it as all-active.
            foreach (char cell in grid)
                if (cell != ACTIVE_CELL && cell != BLACKOUT_CELL)
                    return false;

            // No blacked-out cell -> the all-active fast path; else retain the original
            // string (its Length == GRID_LENGTH, every char '1'/'0', so IsActive indexes
            // safely).
            parsed = grid.IndexOf(BLACKOUT_CELL) >= 0
                         ? new SchedulerActiveGrid(grid)
                         : AllActive;
            return true;
        }

        /// <summary>
        ///   True when the scheduler is active at the given instant. Cell =
        ///   ((int)DayOfWeek + 6) % 7 (Monday = 0 ... Sunday = 6) x 96 + (TimeOfDay /
        ///   15min).
        /// </summary>
        public bool IsActive(DateTime when)
        {
            // A null backing string means all-active, so no indexing is done.
            if (_cells is null)
                return true;

            // DayOfWeek has Sunday = 0. Adding 6 and taking mod 7 makes Monday 0, so Sunday 0
            // becomes 6 and Wednesday 3 becomes 2.
            int day = ((int)when.DayOfWeek + 6) % DAYS_PER_WEEK;
            // This truncates to the 15-minute block: 09:44 is 584 minutes, which gives cell 38.
            // The largest time of day gives 95, so the index stays below 672.
            int cellOfDay = (int)(when.TimeOfDay.TotalMinutes / MINUTES_PER_CELL);
            // For example, Wednesday 09:44 maps to 2 x 96 + 38 = 230. DateTime.Kind is never
            // consulted, so the grid is read in whatever zone the caller's value is in.
            return _cells[(day * CELLS_PER_DAY) + cellOfDay] == ACTIVE_CELL;
        }

        /// <summary>The scheduler treated as active 24/7 - an empty/missing grid, or one that could not be parsed.</summary>
        public static readonly SchedulerActiveGrid AllActive = new SchedulerActiveGrid(null);
    }
}
