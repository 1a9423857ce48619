/*
 * Lists ten endpoint names for the SVG image editor. They cover project path and current image
 * queries, listing local and resx resources, adding and deleting local resources, and three kinds
 * of selection.
 */
namespace Torlerel.Designer.Protocol.SvgImage
{
    public static class SvgImageEndpointNames
    {
        /// <summary>
        /// Unlike the anchor, dock and content alignment names, these values have no area prefix;
        /// each one is the bare operation name.
        /// </summary>
        public const string GetProjectPaths = "GetProjectPaths";

        public const string GetCurrentImageInfo = "GetCurrentImageInfo";

        public const string ListLocalResources = "ListLocalResources";

        public const string ListLocalWithResx = "ListLocalWithResx";

        public const string ListProjectResxFiles = "ListProjectResxFiles";

        public const string AddLocalResource = "AddLocalResource";

        public const string DeleteLocalResource = "DeleteLocalResource";

        public const string SelectLocalResource = "SelectLocalResource";

        public const string SelectLocalWithResx = "SelectLocalWithResx";

        public const string SelectProjectResource = "SelectProjectResource";

    }
}
