/*
 * A process-wide logging flag that stays false until some caller sets it.
 */
namespace Torlerel.Designer.Protocol
{
    public static class DesignerLogSwitch
    {
        public static bool Enabled;
    }
}
