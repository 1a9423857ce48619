/*
 * Defines the string constants that name each image channel operation, so code can use a shared
 * constant instead of repeating the literal.
 */
namespace Torlerel.Designer.Protocol.Image
{
    /// <summary>
    /// Image channel names, all carrying the "Image_" prefix. Each must equal its endpoint's Name
    /// property.
    /// </summary>
    public static class ImageEndpointNames
    {
        /// <summary>
        /// Being const, each value is copied into any assembly that uses it when that assembly is
        /// compiled, so changing a value means rebuilding those callers.
        /// </summary>
        public const string GetProjectPaths = "Image_GetProjectPaths";

        public const string GetCurrentImageInfo = "Image_GetCurrentImageInfo";

        public const string ListLocalResources = "Image_ListLocalResources";

        public const string ListLocalWithResx = "Image_ListLocalWithResx";

        public const string ListProjectResxFiles = "Image_ListProjectResxFiles";

        public const string AddLocalResource = "Image_AddLocalResource";

        public const string DeleteLocalResource = "Image_DeleteLocalResource";

        public const string SelectLocalResource = "Image_SelectLocalResource";

        /// <summary>
        /// Its string differs from SelectLocalResource, so the two name separate channels.
        /// </summary>
        public const string SelectLocalWithResx = "Image_SelectLocalWithResx";

        public const string SelectProjectResource = "Image_SelectProjectResource";

    }
}
