/*
 * Holds the two anchor endpoint names; each value equals the Name literal of one anchor endpoint
 * class.
 */
namespace Torlerel.Designer.Protocol.Anchor
{
    public static class AnchorEndpointNames
    {
        public const string GetCurrentAnchorState = "Anchor_GetCurrentAnchorState";

        public const string SetAnchorValue = "Anchor_SetAnchorValue";

    }
}
