using System;

namespace Pelrobex.InternalServices.Integration.Controllers;

/// <summary>
/// An editable option declared on an adapter. Every kind except Text is validated by
/// TryNormalise.
/// </summary>
public class SetupOption
{
	private enum OptionKind
	{
		Text,
		Boolean,
		Integer,
		Enumeration
	}

	private readonly OptionKind _kind;
	private readonly Type _enumType;
	private readonly int _minValue;
	private readonly int _maxValue;
	private readonly bool _allowEmpty;
	private readonly Func<string, string> _readTranslation;
	private readonly Func<string, string> _writeTranslation;

	private SetupOption(String attribute, OptionKind kind, Type enumType, int minValue,
		int maxValue, bool allowEmpty, Func<string, string> readTranslation,
		Func<string, string> writeTranslation)
	{
		Attribute = attribute;
		_kind = kind;
		_enumType = enumType;
		_minValue = minValue;
		_maxValue = maxValue;
		_allowEmpty = allowEmpty;
		_readTranslation = readTranslation;
		_writeTranslation = writeTranslation;
	}

	public String Attribute { get; }

	public static SetupOption Text(String attribute)
	{
		return new SetupOption(attribute, OptionKind.Text, null, 0, 0, true, null, null);
	}

	/// <summary>
	/// A text option whose stored value needs a two-way translation for the client: the read
	/// translation maps stored to displayed, the write translation maps edited back to stored.
	/// Both default to the identity, so a one-sided override leaves the other direction
	/// unchanged - read translation reaches the wire through ToClientValue, write translation
	/// normalises edits in TryNormalise.
	/// </summary>
	public static SetupOption Text(String attribute, Func<string, string> readTranslation, Func<string, string> writeTranslation)
	{
		return new SetupOption(attribute, OptionKind.Text, null, 0, 0, true, readTranslation, writeTranslation);
	}

	/// <summary>
	/// A boolean option.
	/// </summary>
	public static SetupOption Boolean(String attribute)
	{
		return new SetupOption(attribute, OptionKind.Boolean, null, 0, 0, false, null, null);
	}

	public static SetupOption Integer(String attribute, int minValue = Int32.MinValue, int maxValue = Int32.MaxValue)
	{
		return new SetupOption(attribute, OptionKind.Integer, null, minValue, maxValue, false, null, null);
	}

	/// <summary>
	/// Named members of TEnum become the selectable values, with the definition's own
	/// attribute codes preserved as the stored numbers.
	/// </summary>
	public static SetupOption Enumeration<TEnum>(String attribute, bool allowEmpty = false) where TEnum : struct
	{
		return new SetupOption(attribute, OptionKind.Enumeration, typeof(TEnum), 0, 0, allowEmpty, null, null);
	}

	/// <summary>
	/// Normalise a submitted value into the canonical form stored on the controller.
	/// Returns false for anything malformed, wrong type, or out of range - callers must
	/// reject the whole submission rather than storing a partial set of options.
	/// </summary>
	public bool TryNormalise(String value, out String normalised)
	{
		normalised = null;
		// Null is treated as empty, so a null Boolean or Integer is rejected and a null Text
		// becomes "" or its write translation of "".
		String submitted = value ?? String.Empty;

		switch (_kind)
		{
			case OptionKind.Text:
				//the write translation defaults to the identity, so only an overriding
				//option changes what is stored
				normalised = _writeTranslation == null ? submitted : _writeTranslation(submitted);
				return true;

			case OptionKind.Boolean:
				if (!bool.TryParse(submitted, out bool flag))
				{
					return false;
				}
				// The output is the canonical bool text, so "TRUE" or "true" is stored as "True".
				normalised = flag.ToString();
				return true;

			case OptionKind.Integer:
				if (!Int32.TryParse(submitted, out int number) || number < _minValue || number > _maxValue)
				{
					return false;
				}
				// Re-formatting drops padding and leading zeros, e.g. "007" is stored as "7".
				normalised = number.ToString();
				return true;

			case OptionKind.Enumeration:
				// Empty is accepted only when allowed; otherwise it falls to the parse and is
				// rejected.
				if (_allowEmpty && submitted.Length == 0)
				{
					normalised = String.Empty;
					return true;
				}
				// The submitted number, not the member name, is checked against the enum's defined
				// values, so "Get" is rejected even when Get is a member.
				if (!Int32.TryParse(submitted, out int code) || !Enum.IsDefined(_enumType, code))
				{
					return false;
				}
				normalised = code.ToString();
				return true;

			default:
				return false;
		}
	}

	/// <summary>
	/// The value as the client should see it - read through the option's read translation.
	/// </summary>
	public String ToClientValue(String storedValue)
	{
		String stored = storedValue ?? String.Empty;
		// Null stored values reach the read translation as "", so translations never see null.
		return _readTranslation == null ? stored : _readTranslation(stored);
	}
}
