/*
 * Data holders for the SvgImage list replies: ResourceItem names one resource with a display label
 * and a scope, and ResxFileInfo describes one .resx file entry.
 */
using System.IO;

namespace Torlerel.Designer.Protocol
{
    public enum ResourceScope
    {
        Local  = 0, 
        /// <summary>
        /// Sent as the integers 0 and 1 by the list replies, so renumbering changes what the reader
        /// decodes.
        /// </summary>
        Project = 1
    }

    public class ResourceItem
    {
        public string ResourceName { get; set; } = string.Empty;

        public string DisplayName { get; set; } = string.Empty;

        public ResourceScope Scope { get; set; }
    }

    public class ResxFileInfo 
    {
        /// <summary>
        /// The only string here without an empty default, so it starts as null.
        /// </summary>
        public string ResourceClassName { get; set; }

        public string Path { get; set; } = string.Empty;

        public string DisplayName { get; set; } = string.Empty;

        public string FileName { get; set; } = string.Empty;

        public string FileNameWithoutExtension { get; set; } = string.Empty;

        public string RelativePath { get; set; } = string.Empty;

        public string Directory { get; set; } = string.Empty;
    }
}
