namespace Pelrobex.IManWebUI.Blazor.Components.Secrets
{
    using Microsoft.AspNetCore.Components;
    using Pelrobex.IManWebUI.Blazor.Data;
    using Syncfusion.Blazor.Inputs;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Connection-string input with a masked/revealed toggle. Bind to <see cref="Value"/>;
    /// reveal resolves the real value on demand through the secret reveal client.
    /// </summary>
    public partial class ConnectionStringReveal : ComponentBase
    {
        private const string DEFAULT_ID = "ConnectionStringReveal";
        private const string DEFAULT_FIELD = "ConnectionString";
        private const string REVEAL_UNAVAILABLE = "Revealing stored secrets is not available here.";

        /// <summary>
        /// Captured just before the real value is pushed to the parent, so hiding can return the
        /// exact stored mask instead of the revealed text.
        /// </summary>
        private string? _masked;   // stored mask captured while revealed
        private string? _revealed; // real value while revealed
        private string? _error;
        private bool _busy;

        /// <summary>
        /// Injected so a host without a registered ISecretRevealClient simply fails
        /// the reveal cleanly.
        /// </summary>
        [Inject]
        protected IServiceProvider? Services { get; set; }

        [Parameter]
        public string? ID { get; set; }

        /// <summary>
        /// The stored connection string (mask while masked, real value while
        /// revealed). Two-way: <see cref="ValueChanged"/> receives the real
        /// revealed value or the mask as stored.
        /// </summary>
        [Parameter]
        public string? Value { get; set; }

        [Parameter]
        public EventCallback<string?> ValueChanged { get; set; }

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public string? RevealArea { get; set; }

        [Parameter]
        public string? RevealId { get; set; }

        [Parameter]
        public string? RevealField { get; set; }

        /// <summary>True while the real value is displayed.</summary>
        public bool IsRevealed => _revealed != null;

        /// <summary>
        /// True when there is a stored value and a reveal client is available.
        /// </summary>
        public bool CanReveal =>
            !string.IsNullOrEmpty(Value) &&
            Services?.GetService(typeof(ISecretRevealClient)) is ISecretRevealClient;

        protected bool ShowToggle => CanReveal;

        protected bool Busy => _busy;

        protected string? ErrorMessage => _error;

        protected async Task Toggle()
        {
            // IsRevealed is true only while _revealed is non-null. A reveal that returned null
            // counts as masked, so the next toggle fetches again.
            if (IsRevealed)
            {
                // Hide: restore exactly the stored mask the parent handed us.
                string? mask = _masked;

                // Both fields are cleared before the callback, so any re-render it causes already
                // sees the masked state.
                _revealed = null;
                _masked = null;

                await ValueChanged.InvokeAsync(mask);
                return;
            }

            _error = null;
            _busy = true;

            try
            {
                var client = Services?.GetService(typeof(ISecretRevealClient)) as ISecretRevealClient
                    ?? throw new InvalidOperationException(REVEAL_UNAVAILABLE);

                // No Key disambiguator is passed, so only Area, Id and Field identify the secret.
                string? real = await client.RevealSecretAsync(
                    RevealArea,
                    RevealId,
                    RevealField,
                    null);

                // Order matters: Value still holds the parent's mask at this point. After the
                // callback below, the parent may rebind Value to the real value.
                _masked = Value;
                _revealed = real;

                await ValueChanged.InvokeAsync(real);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing client, lands in ErrorMessage. The component
                // stays masked, and ValueChanged is not called.
                _error = ex.Message;
            }
            finally
            {
                _busy = false;
            }
        }
    }
}
