/*
 * Carries a session and a resource name, writing them under their property names and reading them
 * back in the same order.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

/// <summary>
/// Served by the endpoint named "Image_SelectLocalResource"; ResourceName picks one local resource
/// and defaults to empty.
/// </summary>
public class SelectLocalResourceRequest : Request
{
    public SessionId SessionId { get; set; }
    /// <summary>
    /// The empty default holds only for instances built with the parameterless constructor;
    /// ReadProperties overwrites it with whatever ReadString returns.
    /// </summary>
    public string ResourceName { get; set; } = string.Empty;

    public SelectLocalResourceRequest()
    {
    }

    public SelectLocalResourceRequest(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
        ResourceName = reader.ReadString(nameof(ResourceName));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
        writer.Write(nameof(ResourceName), ResourceName);
    }
}
