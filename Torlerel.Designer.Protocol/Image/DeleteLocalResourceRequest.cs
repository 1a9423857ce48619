/*
 * Names one local resource within a session for deletion, writing SessionId then ResourceName and
 * reading them back in that order.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class DeleteLocalResourceRequest : Request
{
    public SessionId SessionId { get; set; }
    /// <summary>
    /// This is empty only on instances built with the parameterless constructor; ReadProperties
    /// assigns whatever ReadString returns.
    /// </summary>
    public string ResourceName { get; set; } = string.Empty;

    public DeleteLocalResourceRequest()
    {
    }

    public DeleteLocalResourceRequest(IDataPipeReader reader) : base(reader)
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
