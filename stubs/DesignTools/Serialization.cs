// Stand-in for the designer SDK (Microsoft.DotNet.DesignTools): the serializers import this
// namespace and use nothing from it, so it holds only this marker. CodeDomSerializer comes from
// System.Design.
namespace Microsoft.DotNet.DesignTools.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
