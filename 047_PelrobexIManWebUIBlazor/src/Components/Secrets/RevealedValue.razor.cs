namespace Pelrobex.IManWebUI.Blazor.Components.Secrets
{
    using Microsoft.AspNetCore.Components;
    using Pelrobex.IManWebUI.Blazor.Data;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Displays some data that is comprised of multiple fields, some of which are secret,
    /// allowing secret fields to be revealed to an authorised user.
    /// </summary>
    public partial class RevealedValue : ComponentBase
    {
        private const string DEFAULT_ID = "RevealedValue";
        private const string REVEAL_UNAVAILABLE = "Revealing stored secrets is not available here.";

        /// <summary>
        /// The mask displayed while the real value is hidden.
        /// </summary>
        public const string BULLETS = "••••••••";

        private string? _observed;
        private string? _revealed; // Resolved real value while revealed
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
        /// The displayed data. Holds the stored mask when <see cref="IsSecret"/> is true.
        /// </summary>
        [Parameter]
        public string? Value { get; set; }

        /// <summary>
        /// True when <see cref="Value"/> holds hidden components and should be
        /// masked until the user opts to reveal it.
        /// </summary>
        [Parameter]
        public bool IsSecret { get; set; }

        /// <summary>
        /// The secrets-API Area of the stored secret (e.g. "DataSources"). When a
        /// reveal coordinate is supplied the eye reveals on demand; otherwise a secret
        /// <see cref="Value"/> has nothing to unmask and the eye is hidden.
        /// </summary>
        [Parameter]
        public string? RevealArea { get; set; }

        /// <summary>
        /// The secrets-API Id of the stored secret (e.g. the values-store Key).
        /// </summary>
        [Parameter]
        public string? RevealId { get; set; }

        /// <summary>
        /// The secrets-API Field of the stored secret (e.g. "Value").
        /// </summary>
        [Parameter]
        public string? RevealField { get; set; }

        /// <summary>
        /// The multi-component Key disambiguator (e.g. a target dbKey), passed to
        /// the reveal service.
        /// </summary>
        [Parameter]
        public string? RevealKey { get; set; }

        /// <summary>
        /// True while the real (unmasked) value is displayed.
        /// </summary>
        public bool IsRevealed => _revealed != null;

        /// <summary>
        /// True when <see cref="Value"/> is a stored mask that the reveal service can resolve.
        /// </summary>
        public bool IsStoredMask => IsSecret && CanReveal;

        /// <summary>
        /// True when the value is a secret whose stored mask can actually be revealed:
        /// a reveal area has been supplied and the host registered an
        /// ISecretRevealClient.
        /// </summary>
        public bool CanReveal =>
            IsSecret &&
            RevealArea != null &&
            Services?.GetService(typeof(ISecretRevealClient)) is ISecretRevealClient;

        /// <summary>
        /// What is rendered: the mask by default, the real value on reveal. For
        /// a non-secret value this is simply the value as given.
        /// </summary>
        public string DisplayText =>
            !IsSecret
                ? Value ?? ""
                : IsRevealed
                    ? _revealed ?? ""
                    : Value ?? "";

        /// <summary>
        /// The eye appears only for a secret with a RevealArea and a registered client. Non-secret
        /// values never show it.
        /// </summary>
        protected bool ShowEye => CanReveal;

        protected bool Busy => _busy;

        protected string? ErrorMessage => _error;

        protected async Task Toggle()
        {
            if (IsRevealed)
            {
                // Hiding only drops the resolved copy. Value was never overwritten, so DisplayText
                // falls back to the mask with no server call.
                _revealed = null;

                return;
            }

            // A non-secret value, or one with no stored mask backing it, has nothing to
            // unmask: always reveal client-side rather than calling the server.
            if (!IsStoredMask)
            {
                // Shows Value as given, with no service call. For a secret without a usable reveal
                // coordinate, that is the text already held.
                _revealed = Value;
                return;
            }

            // Clears a previous failure message before a new attempt.
            _error = null;
            _busy = true;

            try
            {
                var client = Services?.GetService(typeof(ISecretRevealClient)) as ISecretRevealClient
                    ?? throw new InvalidOperationException(REVEAL_UNAVAILABLE);

                // RevealArea is non-null here because IsStoredMask requires CanReveal, which
                // checks it. Only the local display copy changes; nothing is passed to a parent.
                _revealed = await client.RevealSecretAsync(
                    RevealArea!,
                    RevealId,
                    RevealField,
                    RevealKey);
            }
            catch (Exception ex)
            {
                // On failure the mask stays visible and the exception message is shown through
                // ErrorMessage. A null result also leaves the value masked.
                _error = ex.Message;
            }
            finally
            {
                // Runs on every path, so the busy state ends even when the reveal throws.
                _busy = false;
            }
        }
    }
}
