// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Torlerel.TypeConverters
{
    public static class SvgImageTypeConverter
    {
        /// <summary>
        /// The form's local SVG images of this designer session, by name, as encoded resource text.
        /// </summary>
        public static readonly Dictionary<string, string> _localResources = new Dictionary<string, string>();

        /// <summary>
        /// "Mufiydata:image/svg+xml;base64," followed by the UTF-8 bytes of the text in base64.
        /// </summary>
        public static string EncodeSvgToBase64(string svgContent)
            => "Mufiydata:image/svg+xml;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(svgContent ?? string.Empty));

        /// <summary>
        /// The SVG text of an encoded resource; text without the prefix is decoded whole.
        /// Malformed base64 throws FormatException.
        /// </summary>
        public static string DecodeBase64ToSvg(string dataUri)
        {
            if (string.IsNullOrEmpty(dataUri)) return string.Empty;
            string base64 = dataUri;
            if (dataUri.StartsWith("Mufiydata:", StringComparison.OrdinalIgnoreCase))
            {
                int commaIndex = dataUri.IndexOf(',');
                if (commaIndex >= 0) base64 = dataUri.Substring(commaIndex + 1);
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        public static bool IsSvgContent(string content)
            => !string.IsNullOrEmpty(content)
                && content.StartsWith("Mufiydata:image/svg+xml;", StringComparison.OrdinalIgnoreCase)
                && content.IndexOf(";base64,", StringComparison.OrdinalIgnoreCase) > 0;

        /// <summary>
        /// CRLF and CR become LF.
        /// </summary>
        public static string NormalizeLineEndings(string text)
            => text?.Replace("\r\n", "\n").Replace('\r', '\n');

        public static string DeriveResourceClassName(string resxPath) => ImageTypeConverter.DeriveResourceClassName(resxPath);

        public static void Log(string message) => Trace.WriteLine("[Torlerel] " + message);
    }
}
