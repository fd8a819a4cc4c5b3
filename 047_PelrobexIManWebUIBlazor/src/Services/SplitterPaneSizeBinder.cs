namespace Pelrobex.IManWebUI.Blazor.Services
{
    using System;
    using System.Threading.Tasks;

    public class SplitterPaneSizeBinder
    {
        private readonly IUserOptionsService _userOptionsService;
        private readonly Func<Model.UserOptions, double?> _getValue;
        private readonly Action<Model.UserOptions, double?> _setValue;
        private readonly double _minPercent;
        private readonly double _maxPercent;
        private readonly double _defaultPercent;
        private Model.UserOptions _userOptions;

        public string InitialFirstPaneSize { get; }
        public string InitialSecondPaneSize { get; }

        /// <summary>
        /// Loads stored options that the getter and setter delegates read and write pane sizes on.
        /// </summary>
        private async Task InitializeAsync()
        {
            _userOptions = await _userOptionsService.GetAsync();
        }
    }
}
