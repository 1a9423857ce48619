/*
 * Holds the two content alignment endpoint names; each value equals the Name literal of one
 * endpoint class.
 */
namespace Torlerel.Designer.Protocol.ContentAlignment
{
    public static class ContentAlignmentEndpointNames
    {
        public const string GetCurrentState = "ContentAlignment_GetCurrentState";

        public const string SetValue = "ContentAlignment_SetValue";

    }
}
