/*
 * Requests the local resources of one session and sends nothing but the SessionId.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class ListLocalResourcesRequest : Request
{
    public SessionId SessionId { get; set; }

    public ListLocalResourcesRequest()
    {
    }

    public ListLocalResourcesRequest(IDataPipeReader reader) : base(reader)
    {
    }

    /// <summary>
    /// Reads the single key that WriteProperties writes; adding a field needs the same key added to
    /// both methods.
    /// </summary>
    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
    }
}
