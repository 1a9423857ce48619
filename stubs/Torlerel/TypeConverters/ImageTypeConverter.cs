// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Torlerel.TypeConverters
{
    public static class ImageTypeConverter
    {
        /// <summary>
        /// The form's local images of this designer session, by name, as encoded resource text.
        /// </summary>
        public static readonly Dictionary<string, string> _localResources = new Dictionary<string, string>();

        /// <summary>
        /// "Mufiydata:image/&lt;png|jpeg|bmp|gif&gt;;base64,&lt;data&gt;", the type taken from the
        /// file's extension.
        /// </summary>
        public static string EncodeFileToBase64(string filePath)
        {
            string mimeType = Path.GetExtension(filePath).ToLowerInvariant() switch
            {
                ".jpg" or ".jpeg" => "image/jpeg",
                ".bmp" => "image/bmp",
                ".gif" => "image/gif",
                _ => "image/png"
            };
            return "Mufiydata:" + mimeType + ";base64," + Convert.ToBase64String(File.ReadAllBytes(filePath));
        }

        /// <summary>
        /// Encoded image text other than SVG.
        /// </summary>
        public static bool IsImageContent(string content)
        {
            if (string.IsNullOrEmpty(content)) return false;
            if (content.StartsWith("Mufiydata:image/svg+xml;", StringComparison.OrdinalIgnoreCase)) return false;
            return content.StartsWith("Mufiydata:image/", StringComparison.OrdinalIgnoreCase)
                && content.IndexOf(";base64,", StringComparison.OrdinalIgnoreCase) > 0;
        }

        /// <summary>
        /// The resources class of a resx relative to the project: Properties/Resources.resx gives
        /// "Properties.Resources".
        /// </summary>
        public static string DeriveResourceClassName(string resxPath)
            => Path.GetFileName(Path.GetDirectoryName(resxPath)) + "." + Path.GetFileNameWithoutExtension(resxPath);

        public static void Log(string message) => Trace.WriteLine("[Torlerel] " + message);
    }
}
