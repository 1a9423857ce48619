/*
 * Holds the two dock endpoint names, which match the endpoint classes' Name literals.
 */
namespace Torlerel.Designer.Protocol.Dock
{
    public static class DockEndpointNames
    {
        public const string GetCurrentDockState = "Dock_GetCurrentDockState";

        public const string SetDockValue = "Dock_SetDockValue";

    }
}
