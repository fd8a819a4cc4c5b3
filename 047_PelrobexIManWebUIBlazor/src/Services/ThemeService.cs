/*
 * Tracks the user's theme preference and the theme actually applied, linking a JavaScript theme
 * module with stored user options. InitialiseAsync subscribes this object for JS callbacks and
 * reads the browser's preference. A valid stored option overrides it, and the result is pushed
 * back to JS, whose reply sets Applied. SetPreferenceAsync applies and persists a new choice,
 * while NotifyAppliedChanged lets JS report a new applied value. Listeners learn of changes
 * through the AppliedChanged and PreferenceChanged events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Services
{
	public partial class ThemeService : IThemeService, IDisposable
	{
		private const string SUBSCRIBE_FUNCTION  = "Pelrobex.Theme.subscribe";
		private const string GET_PREFERENCE_FUNCTION = "Pelrobex.Theme.getPreference";
		private const string SET_PREFERENCE_FUNCTION = "Pelrobex.Theme.setPreference";
		private const string DARK_WIRE_VALUE     = "dark";

		private readonly IJSRuntime _jsRuntime;
		private readonly IUserOptionsService _userOptionsService;
		private DotNetObjectReference<ThemeService> _selfReference;
		private UserOptions _userOptions;
		/// <summary>
		/// Set before the first await in InitialiseAsync, so a second call returns at once instead
		/// of subscribing again.
		/// </summary>
		private bool _initialised;

		public ThemePreference Preference { get; private set; }
		public AppliedTheme    Applied    { get; private set; }

		public event Action AppliedChanged;
		public event Action PreferenceChanged;

		public ThemeService(IJSRuntime jsRuntime, IUserOptionsService userOptionsService)
		{
			_jsRuntime = jsRuntime;
			_userOptionsService = userOptionsService;
		}

		public async Task InitialiseAsync()
		{
			if (_initialised) return;
			_initialised = true;

			_selfReference = DotNetObjectReference.Create(this);
			await _jsRuntime.InvokeVoidAsync(SUBSCRIBE_FUNCTION, _selfReference);

			// Captured so PreferenceChanged fires only when the final value differs from the one
			// held before initialisation.
			var previous = Preference;
			var raw = await _jsRuntime.InvokeAsync<string>(GET_PREFERENCE_FUNCTION);
			// A null or unrecognised browser value falls back to the enum's default.
			Preference = TryParsePreference(raw).GetValueOrDefault();

			_userOptions = await _userOptionsService.GetAsync();

			// A stored theme wins over the browser value. A null or unknown stored theme leaves
			// the browser value in place.
			var storedPref = TryParsePreference(_userOptions.Theme);

			if (storedPref != null)
			{
				Preference = storedPref.Value;
			}

			// JS answers with the wire value of the theme it applied, which becomes Applied.
			var applied = await _jsRuntime.InvokeAsync<string>(SET_PREFERENCE_FUNCTION, ToWireValue(Preference));
			UpdateApplied(applied);

			if (Preference != previous)
			{
				PreferenceChanged?.Invoke();
			}
		}

		public async Task SetPreferenceAsync(ThemePreference preference)
		{
			// always re-apply, even if the preference hasn't changed, so a stale
			// data-theme attribute left over from a divergent source is corrected
			var wasChange = Preference != preference;
			Preference = preference;
			var applied = await _jsRuntime.InvokeAsync<string>(SET_PREFERENCE_FUNCTION, ToWireValue(preference));
			// Loads options lazily in case this runs before InitialiseAsync.
			if (_userOptions == null) _userOptions = await _userOptionsService.GetAsync();
			_userOptions.Theme = ToWireValue(preference);
			_userOptionsService.Save();
			UpdateApplied(applied);

			if (wasChange)
			{
				PreferenceChanged?.Invoke();
			}
		}

		private void UpdateApplied(string wireValue)
		{
			// "dark" gives Dark. "light" or any other string gives Light.
			Applied = wireValue == DARK_WIRE_VALUE ? AppliedTheme.Dark : AppliedTheme.Light;
			AppliedChanged?.Invoke();
		}

		/// <summary>The preference of a wire value (light, dark, system; any case), or null when it is none of them.</summary>
		private static ThemePreference? TryParsePreference(string wireValue)
		{
			// IsDefined rejects numeric strings, which TryParse accepts even when they match no
			// member.
			return Enum.TryParse<ThemePreference>(wireValue, true, out var preference) && Enum.IsDefined(preference)
				? preference
				: null;
		}

		private static string ToWireValue(ThemePreference preference)
		{
			// The lower-cased enum name round-trips through TryParsePreference.
			return preference.ToString().ToLowerInvariant();
		}

		public void Dispose()
		{
			// Releases the reference handed to JS at subscription, so JS can no longer call into
			// this instance.
			_selfReference?.Dispose();
			_selfReference = null;
		}

		/// <summary>
		/// Called from JS through the subscription. It updates Applied and leaves Preference
		/// untouched.
		/// </summary>
		[JSInvokable]
		public Task NotifyAppliedChanged(string wireValue)
		{
			UpdateApplied(wireValue);
			return Task.CompletedTask;
		}
	}
}
