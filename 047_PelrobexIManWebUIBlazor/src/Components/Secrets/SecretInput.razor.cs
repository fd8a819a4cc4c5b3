namespace Pelrobex.IManWebUI.Blazor.Components.Secrets
{
    using Microsoft.AspNetCore.Components;
    using Pelrobex.IManWebUI.Blazor.Data;
    using Syncfusion.Blazor.Inputs;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Input for entering a secret. <see cref="Value"/> holds the mask while a
    /// stored secret exists, the typed replacement when the user has typed one,
    /// and is empty when nothing is stored. <see cref="Mode"/> adds the read side
    /// (<see cref="SecretInputMode.Masked"/> vs <see cref="SecretInputMode.Revealed"/>)
    /// plus an eye button (<see cref="CanReveal"/>) that fetches the real value on
    /// demand through <see cref="ISecretRevealClient"/>.
    /// </summary>
    public partial class SecretInput : ComponentBase
    {
        private const int DEFAULT_MAX_LENGTH = 1000;
        private const string REVEAL_UNAVAILABLE = "Revealing stored secrets is not available here.";
        private const string REPLACE_PLACEHOLDER = "Type a new value, or leave empty to keep the stored one";
        private const string STORED_CSS_CLASS = "secret-input-stored";

        private string? _stored;
        private string? _revealed; // real stored value while revealed
        private string? _error;
        private bool _revealing;

        private bool _showTyped;
        private string? _typed;
        private bool _parentHoldsTyped;

        /// <summary>
        /// Injected so a host without a registered ISecretRevealClient simply fails
        /// the reveal cleanly. <see cref="CanReveal"/> keys partly off this
        /// registration being present.
        /// </summary>
        [Inject]
        protected IServiceProvider? Services { get; set; }

        [Parameter]
        public string? ID { get; set; }

        /// <summary>
        /// The underlying secret field. Two-way bind to the model.
        /// </summary>
        [Parameter]
        public string? Value { get; set; }

        [Parameter]
        public EventCallback<string?> ValueChanged { get; set; }

        /// <summary>
        /// Placeholder used when nothing is being revealed. Default "Enter password".
        /// </summary>
        [Parameter]
        public string? Placeholder { get; set; }

        [Parameter]
        public int MaxLength { get; set; } = DEFAULT_MAX_LENGTH;

        [Parameter]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// When true, renders a multi-line textarea (e.g. an RSA public-key paste
        /// box). When false, renders the single-line text box. Default false.
        /// </summary>
        [Parameter]
        public bool Multiline { get; set; }

        /// <summary>
        /// The secrets-API Area of the stored secret (e.g. "Authentication"). With
        /// no supplied coordinate a secret Value has nothing to unmask and the eye is
        /// hidden.
        /// </summary>
        [Parameter]
        public string? RevealArea { get; set; }

        /// <summary>
        /// The secrets-API Id of the stored secret (e.g. the values-store compound
        /// Key).
        /// </summary>
        [Parameter]
        public string? RevealId { get; set; }

        /// <summary>
        /// The secrets-API Field of the stored secret (e.g. "Secret", "Value").
        /// </summary>
        [Parameter]
        public string? RevealField { get; set; }

        /// <summary>
        /// The multi-component Key disambiguator (e.g. a target dbKey), passed to
        /// the reveal service.
        /// </summary>
        [Parameter]
        public string? RevealKey { get; set; }

        /// <summary>Current interpretation of <see cref="Value"/> (see <see cref="SecretInputMode"/>).</summary>
        public SecretInputMode Mode { get; private set; } = SecretInputMode.Masked;

        /// <summary>
        /// True when this renderer can unmask the stored value: a reveal area has
        /// been supplied and an ISecretRevealClient is registered by the host.
        /// </summary>
        public bool CanReveal =>
            RevealArea != null &&
            Services?.GetService(typeof(ISecretRevealClient)) is ISecretRevealClient;

        /// <summary>
        /// True when the inline reveal control (eye button + "stored" indicator)
        /// is shown.
        /// </summary>
        public bool ShowsStored => CanReveal;

        /// <summary>
        /// The resolved real stored secret while revealed; null when not revealed.
        /// </summary>
        public string? StoredDisplay => _revealed;

        /// <summary>What is rendered: the mask or typed value while masked, the real value while Revealed.</summary>
        protected string? BoxValue
        {
            get
            {
                switch (Mode)
                {
                    case SecretInputMode.Masked:
                        return Value; // the mask and/or a typed replacement, the caller's single Value
                    case SecretInputMode.Revealed:
                        // Never Value: the box shows the fetched secret, or nothing if the service
                        // returned null.
                        return _revealed;
                    default:
                        // Any other mode, such as Plain, shows Value unchanged.
                        return Value;
                }
            }
        }

        /// <summary>Native input type: text while revealed, otherwise password.</summary>
        protected InputType BoxType
        {
            get
            {
                // Only Revealed renders as text. Plain mode also uses a password box.
                return (Mode == SecretInputMode.Revealed)
                    ? InputType.Text
                    : InputType.Password;
            }
        }

        protected string BoxPlaceholder
        {
            get
            {
                switch (Mode)
                {
                    case SecretInputMode.Masked:
                        // Masked shows no placeholder because the box already holds the mask.
                        // Revealed invites a replacement. Only the remaining mode uses the
                        // caller's placeholder.
                        return "";
                    case SecretInputMode.Revealed:
                        return REPLACE_PLACEHOLDER;
                    default:
                        return BuildPlainPlaceholder();
                }
            }
        }

        /// <summary>Stored-secret look, for every mode except Create.</summary>
        protected string BoxCssClass => Mode == SecretInputMode.Plain ? "" : STORED_CSS_CLASS;

        protected string? ErrorMessage => _error;

        protected bool Revealing => _revealing;

        protected bool ShowTyped => _showTyped;

        /// <summary>
        /// Stable DOM id for the reveal button, derived from <see cref="ID"/>
        /// (falling back to a generic suffix) so it does not collide with other instances.
        /// </summary>
        protected string RevealButtonId => $"secret-input-reveal-{ID ?? "default"}";

        /// <summary>Stable DOM id for the typed-value show/hide button.</summary>
        protected string ShowTypedButtonId => $"secret-input-show-typed-{ID ?? "default"}";

        private string BuildPlainPlaceholder()
        {
            // Used when the parent supplies no Placeholder.
            return Placeholder ?? "Enter password";
        }

        protected async Task Toggle()
        {
            // Hiding needs no service call, because Value was never replaced with the secret and
            // the box falls back to it.
            if (Mode == SecretInputMode.Revealed)
            {
                // Hide: back to the mask in Value, without calling the service.
                _revealed = null;
                // A hidden reveal always ends in Masked, even if the component started in another
                // mode.
                Mode = SecretInputMode.Masked;

                return;
            }

            _error = null;
            _revealing = true;

            try
            {
                // A missing registration throws here, and the error is reported through
                // ErrorMessage like any other reveal failure.
                var client = Services?.GetService(typeof(ISecretRevealClient)) as ISecretRevealClient
                    ?? throw new InvalidOperationException(REVEAL_UNAVAILABLE);

                // CanReveal checks only RevealArea. Despite the null-forgiving operators, RevealId
                // and RevealField reach the service as given, possibly null.
                string? real = await client.RevealSecretAsync(
                    RevealArea!,
                    RevealId!,
                    RevealField!,
                    RevealKey);

                _revealed = real;
                // Mode changes only after a successful fetch. A failure leaves Mode and _revealed
                // as they were. The real value stays inside this component.
                Mode = SecretInputMode.Revealed;
                // Shows the real value without passing it to the parent's model.
            }
            catch (Exception ex)
            {
                // The exception message is shown to the user as is.
                _error = ex.Message;
            }
            finally
            {
                // Runs on every path, so the reveal button leaves its busy state even when the
                // fetch throws.
                _revealing = false;
            }
        }
    }
}
