/*
 * Sends a session together with an arbitrary object, and the object goes through WriteObject and
 * ReadObject rather than a typed write.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class GetCurrentImageInfoRequest : Request
{
    public SessionId SessionId { get; set; }
    /// <summary>
    /// It has no initializer, so it is null until set, and it is handed to WriteObject unchanged.
    /// </summary>
    public object Value { get; set; }

    public GetCurrentImageInfoRequest()
    {
    }

    public GetCurrentImageInfoRequest(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
        Value = reader.ReadObject(nameof(Value));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
        writer.WriteObject(nameof(Value), Value);
    }
}
