/*
 * Sends a session and a form resx path, writing and reading them in that order under their
 * property names.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class ListLocalWithResxRequest : Request
{
    public SessionId SessionId { get; set; }
    /// <summary>
    /// It has no initializer, so it is null until set, and ReadProperties assigns whatever
    /// ReadString returns.
    /// </summary>
    public string FormResxPath { get; set; }

    public ListLocalWithResxRequest()
    {
    }

    public ListLocalWithResxRequest(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
        FormResxPath = reader.ReadString(nameof(FormResxPath));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
        writer.Write(nameof(FormResxPath), FormResxPath);
    }
}
