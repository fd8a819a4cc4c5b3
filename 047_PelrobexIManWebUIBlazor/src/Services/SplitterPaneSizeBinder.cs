namespace Pelrobex.IManWebUI.Blazor.Services
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Syncfusion.Blazor.Layouts;

    public class SplitterPaneSizeBinder
    {
        // The transform setup splitter: the first pane's share is kept in TransformPaneSize.
        private const double TRANSFORM_PANE_MIN_PERCENT = 20.0;
        private const double TRANSFORM_PANE_MAX_PERCENT = 80.0;
        private const double TRANSFORM_PANE_DEFAULT_PERCENT = 50.0;

        private readonly IUserOptionsService _userOptionsService;
        private readonly Func<Model.UserOptions, double?> _getValue;
        private readonly Action<Model.UserOptions, double?> _setValue;
        private readonly double _minPercent;
        private readonly double _maxPercent;
        private readonly double _defaultPercent;
        private readonly Action _changed;
        private Model.UserOptions _userOptions;

        /// <summary>
        /// Binds the first pane's share (in percent, within [min, max]) to one value of the user's options.
        /// </summary>
        public SplitterPaneSizeBinder(IUserOptionsService userOptionsService, Func<Model.UserOptions, double?> getValue,
            Action<Model.UserOptions, double?> setValue, double minPercent, double maxPercent, double defaultPercent)
        {
            _userOptionsService = userOptionsService;
            _getValue = getValue;
            _setValue = setValue;
            _minPercent = minPercent;
            _maxPercent = maxPercent;
            _defaultPercent = defaultPercent;
        }

        /// <summary>The transform setup splitter, with a callback after each stored resize.</summary>
        public SplitterPaneSizeBinder(IUserOptionsService userOptionsService, Action changed)
            : this(userOptionsService, o => o.TransformPaneSize, (o, v) => o.TransformPaneSize = v,
                TRANSFORM_PANE_MIN_PERCENT, TRANSFORM_PANE_MAX_PERCENT, TRANSFORM_PANE_DEFAULT_PERCENT)
        {
            _changed = changed;
        }

        private double FirstPanePercent =>
            Math.Clamp((_userOptions != null ? _getValue(_userOptions) : null) ?? _defaultPercent, _minPercent, _maxPercent);

        public string InitialFirstPaneSize => $"{FirstPanePercent:0.##}%";
        public string InitialSecondPaneSize => $"{100 - FirstPanePercent:0.##}%";

        /// <summary>
        /// Loads stored options that the getter and setter delegates read and write pane sizes on.
        /// </summary>
        public async Task InitializeAsync()
        {
            _userOptions = await _userOptionsService.GetAsync();
        }

        /// <summary>Stores the first pane's new share of the splitter (the sizes come in pixels).</summary>
        public void OnResizeStop(ResizingEventArgs args)
        {
            if (_userOptions == null || args?.PaneSize == null || args.PaneSize.Count < 2) return;

            double total = args.PaneSize.Sum();
            if (total <= 0) return;

            _setValue(_userOptions, Math.Clamp(args.PaneSize[0] * 100.0 / total, _minPercent, _maxPercent));
            _userOptionsService.Save();
            _changed?.Invoke();
        }
    }
}
