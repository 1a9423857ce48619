/*
 * Carries only the session identifier, written and read under the key "SessionId".
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class GetProjectPathsRequest : Request
{
    public SessionId SessionId { get; set; }

    public GetProjectPathsRequest()
    {
    }

    /// <summary>
    /// Reading is left to the base constructor; the ReadProperties override below is where
    /// SessionId gets its value.
    /// </summary>
    public GetProjectPathsRequest(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
    }
}
