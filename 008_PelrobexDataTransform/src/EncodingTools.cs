using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Pelrobex.Globalisation
{
    /// <summary>
    /// Text encodings by name, as the IO controllers' encoding options give them.
    /// </summary>
    public static class EncodingTools
    {
        static EncodingTools()
        {
            // Makes the Windows code pages (1252 and the like) available by name.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// The named encoding; for the Unicode encodings, writeBom says whether a writer starts with a byte
        /// order mark.
        /// </summary>
        public static Encoding GetEncoding(string name, bool writeBom)
        {
            Encoding encoding = string.IsNullOrEmpty(name) ? Encoding.UTF8 : Encoding.GetEncoding(name);
            switch (encoding.CodePage)
            {
                case 65001:
                    return new UTF8Encoding(writeBom);
                case 1200:
                    return new UnicodeEncoding(false, writeBom);
                case 1201:
                    return new UnicodeEncoding(true, writeBom);
                case 12000:
                    return new UTF32Encoding(false, writeBom);
                default:
                    return encoding;
            }
        }

        /// <summary>
        /// Every encoding the runtime knows, the Windows code pages included.
        /// </summary>
        public static IEnumerable<Encoding> GetAllEncodings()
        {
            return Encoding.GetEncodings().Select(info => info.GetEncoding());
        }

        /// <summary>
        /// The encodings whose text can start with a byte order mark (the Unicode ones).
        /// </summary>
        public static IEnumerable<Encoding> EncodingsWithBOM()
        {
            return GetAllEncodings().Where(encoding => encoding.GetPreamble().Length > 0);
        }

        /// <summary>
        /// The names of up to max encodings that data may be in, likeliest first: the one its byte order mark
        /// names, UTF-8 when the bytes are valid UTF-8, then the Windows Western code page.
        /// </summary>
        public static string[] DetectInputCodepages(byte[] data, int max)
        {
            var found = EncodingsWithBOM().OrderByDescending(encoding => encoding.GetPreamble().Length)
                .Where(encoding => data.Take(encoding.GetPreamble().Length).SequenceEqual(encoding.GetPreamble()))
                .Take(1).ToList();
            try
            {
                new UTF8Encoding(false, true).GetString(data);
                found.Add(Encoding.UTF8);
            }
            catch (DecoderFallbackException)
            {
            }
            found.Add(Encoding.GetEncoding(1252));
            return found.Select(encoding => encoding.WebName).Distinct().Take(max).ToArray();
        }

        /// <summary>
        /// The text of data in the named encoding; a byte order mark at its start is skipped, and decides the
        /// encoding.
        /// </summary>
        public static string DecodeString(byte[] data, string encoding)
        {
            if (data == null)
            {
                return null;
            }
            using (var reader = new StreamReader(new MemoryStream(data), GetEncoding(encoding, false), true))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
