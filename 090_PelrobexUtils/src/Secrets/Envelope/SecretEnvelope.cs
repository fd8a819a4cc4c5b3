using System;
namespace Pelrobex.Utils.Secrets.Envelope {
  /// <summary>
  /// The RIE1 v1 envelope framing. Pure value with byte<->envelope conversion: knows nothing about ciphers, keys
  /// or options, and performs no cryptography.
  ///
  /// Byte layout (big-endian throughout):
  ///   offset  size  field
  ///   0       4     magic "RIE1"
  ///   4       1     version (0x01)
  ///   5       1     flags (must be 0)
  ///   6       4     keyRef
  ///   10      12    iv
  ///   22      16    tag
  ///   38      n     cipherText
  /// Header is 38 bytes.
  ///
  /// Also owns parsing of the string form "v1." + base64url(envelope).
  /// </summary>
  public sealed class SecretEnvelope {
    /// <summary>
    /// Only this version is written by ToBytes and accepted by TryFromBytes; any other version byte
    /// fails parsing.
    /// </summary>
    public const byte VERSION_1 = 0x01;
    public const string STRING_PREFIX = "v1.";
    public const int MAGIC_LENGTH = 4;
    public const int IV_LENGTH = 12;
    public const int TAG_LENGTH = 16;
    /// <summary>
    /// Cipher text starts right after this header, so an envelope with empty cipher text is exactly
    /// 38 bytes and still parses.
    /// </summary>
    public const int HEADER_LENGTH = 38; // 4 magic + 1 version + 1 flags + 4 keyRef + 12 IV + 16 tag

    private const int OFFSET_VERSION = 4;
    private const int OFFSET_FLAGS = 5;
    private const int OFFSET_KEYREF = 6;
    private const int OFFSET_IV = 10;
    private const int OFFSET_TAG = 22;
    /// <summary>
    /// Kept private and exposed only through the cloning Magic property, so callers cannot alter
    /// the bytes used for writing and matching.
    /// </summary>
    private static readonly byte[] _magic = { 0x52, 0x49, 0x45, 0x31 } ; // "RIE1"

    /// <summary>A copy of the 4-byte magic, so the leading bytes alone identify an envelope.</summary>
    public static byte[] Magic => (byte[])_magic.Clone();

    public SecretEnvelope(uint keyRef, byte[] iv, byte[] tag, byte[] cipherText) {
      // The lengths are enforced here, so ToBytes can copy fixed sizes without checking them
      // again.
      if (iv == null || iv.Length != IV_LENGTH)
        throw new ArgumentException($"IV must be {IV_LENGTH} bytes.", nameof(iv));
      if (tag == null || tag.Length != TAG_LENGTH)
        throw new ArgumentException($"Tag must be {TAG_LENGTH} bytes.", nameof(tag));
      this.KeyRef = keyRef;
      this.Iv = iv;
      this.Tag = tag;
      // Empty cipher text is allowed; only null is rejected.
      this.CipherText = cipherText ?? throw new ArgumentNullException(nameof(cipherText));
    }

    public uint KeyRef { get; }
    public byte[] Iv { get; }
    public byte[] Tag { get; }
    public byte[] CipherText { get; }

    public byte[] ToBytes() {
      var output = new byte[HEADER_LENGTH + CipherText.Length];
      Buffer.BlockCopy(_magic, 0, output, 0, MAGIC_LENGTH);
      output[OFFSET_VERSION] = VERSION_1;
      // Flags are always written as zero because TryFromBytes rejects any nonzero flags byte.
      output[OFFSET_FLAGS] = 0x00;
      // KeyRef is written big-endian, so 0x01020304 becomes bytes 01 02 03 04 at offsets 6 to 9.
      output[OFFSET_KEYREF + 0] = (byte)(KeyRef >> 24);
      output[OFFSET_KEYREF + 1] = (byte)(KeyRef >> 16);
      output[OFFSET_KEYREF + 2] = (byte)(KeyRef >> 8);
      output[OFFSET_KEYREF + 3] = (byte)KeyRef;
      Buffer.BlockCopy(Iv, 0, output, OFFSET_IV, IV_LENGTH);
      Buffer.BlockCopy(Tag, 0, output, OFFSET_TAG, TAG_LENGTH);
      Buffer.BlockCopy(CipherText, 0, output, HEADER_LENGTH, CipherText.Length);
      return output;
    }

    /// <summary>The "v1." + base64url string form.</summary>
    public string ToStringForm() => STRING_PREFIX + Base64Url.Encode(ToBytes());

    /// <summary>Parses the byte form, throwing SecretEnvelopeFormatException on any structural fault.</summary>
    public static SecretEnvelope FromBytes(byte[] value) {
      if (!TryFromBytes(value, out var envelope, out var reason))
        throw new SecretEnvelopeFormatException(reason);
      return envelope;
    }

    /// <summary>
    /// Parses the byte form without throwing.
    /// </summary>
    /// <param name="value">The candidate bytes.</param>
    /// <param name="envelope">The parsed envelope on success, null on failure.</param>
    /// <param name="reason">A short description of why parsing failed, null on success.</param>
    /// <returns>True when the value is a structurally valid v1 envelope.</returns>
    public static bool TryFromBytes(byte[] value, out SecretEnvelope envelope, out string reason) {
      envelope = null;
      reason = null;
      // The length check comes first so the fixed-offset reads below never go past the end of the
      // array.
      if (value == null || value.Length < HEADER_LENGTH) {
        reason = "Value is shorter than an envelope header.";
        return false;
      }
      for (var i = 0; i < MAGIC_LENGTH; i++) {
        if (value[i] != _magic[i]) {
          reason = "Value does not carry the RIE1 magic bytes.";
          return false;
        }
      }
      if (value[OFFSET_VERSION] != VERSION_1) {
        reason = $"Unsupported envelope version 0x{value[OFFSET_VERSION]:X2}.";
        return false;
      }
      // A nonzero reserved flags byte is a structural fault, not something to ignore.
      if (value[OFFSET_FLAGS] != 0x00) {
        reason = $"Reserved flags byte must be zero but was 0x{value[OFFSET_FLAGS]:X2}.";
        return false;
      }
      var keyRef = ((uint)value[OFFSET_KEYREF + 0] << 24)
        | ((uint)value[OFFSET_KEYREF + 1] << 16)
        | ((uint)value[OFFSET_KEYREF + 2] << 8)
        | value[OFFSET_KEYREF + 3];
      // Fresh arrays are filled here, so the parsed envelope shares no buffer with the input.
      var iv = new byte[IV_LENGTH];
      var tag = new byte[TAG_LENGTH];
      // The rest of the value after the header becomes the cipher text, which may be empty.
      var cipherText = new byte[value.Length - HEADER_LENGTH];
      Buffer.BlockCopy(value, OFFSET_IV, iv, 0, IV_LENGTH);
      Buffer.BlockCopy(value, OFFSET_TAG, tag, 0, TAG_LENGTH);
      Buffer.BlockCopy(value, HEADER_LENGTH, cipherText, 0, cipherText.Length);
      envelope = new SecretEnvelope(keyRef, iv, tag, cipherText);
      return true;
    }

    /// <summary>Parses the "v1." string form, throwing SecretEnvelopeFormatException on any structural fault.</summary>
    public static SecretEnvelope FromStringForm(string value) {
      if (!TryFromStringForm(value, out var envelope, out var reason))
        throw new SecretEnvelopeFormatException(reason);
      return envelope;
    }

    /// <summary>Parses the "v1." string form without throwing.</summary>
    public static bool TryFromStringForm(string value, out SecretEnvelope envelope, out string reason) {
      envelope = null;
      // The prefix match is ordinal and case-sensitive, so "V1." is rejected.
      if (value == null || !value.StartsWith(STRING_PREFIX, StringComparison.Ordinal)) {
        reason = "Value does not begin with the \"v1.\" prefix.";
        return false;
      }
      if (!Base64Url.TryDecode(value.Substring(STRING_PREFIX.Length), out var bytes)) {
        reason = "Envelope body is not valid base64url.";
        return false;
      }
      // The decoded bytes must also pass every structural check in TryFromBytes.
      return TryFromBytes(bytes, out envelope, out reason);
    }

    /// <summary>True when the value has the string form and decodes to a structurally valid v1 envelope.</summary>
    public static bool IsEnvelope(string value) => TryFromStringForm(value, out _, out _);

    /// <summary>True when the bytes are a structurally valid v1 envelope.</summary>
    public static bool IsEnvelope(byte[] value) => TryFromBytes(value, out _, out _);

    /// <summary>
    /// Largest plaintext whose envelope string form, including the "v1." prefix, still fits a text column of the
    /// given declared length.
    /// </summary>
    /// <param name="columnCharacters">Declared column length in characters.</param>
    /// <returns>The bound below which an envelope string is guaranteed to fit.</returns>
    public static int MaxPlaintextForStringColumn(int columnCharacters) {
      var available = columnCharacters - STRING_PREFIX.Length;
      // A column no longer than the prefix cannot hold any envelope.
      if (available <= 0)
        return 0;
      // Example: 255 characters leaves 252 after the prefix, giving 189 envelope bytes and 151
      // plaintext bytes. 189 bytes encode to exactly 252 characters.
      var envelopeBytes = available * 3 / 4; // base64url has no padding, so this inverts exactly
      // If the column cannot hold a full header, the result is clamped to zero rather than going
      // negative.
      return Math.Max(0, envelopeBytes - HEADER_LENGTH);
    }
  }
}
