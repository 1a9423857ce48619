/*
 * Carries a session, a resource name and a resx path, written and read in that order under their
 * property names.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class SelectProjectResourceRequest : Request
{
    public SessionId SessionId { get; set; }
    public string ResourceName { get; set; } = string.Empty;
    /// <summary>
    /// Both strings default to empty on new instances, but values read from the pipe replace those
    /// defaults unchanged.
    /// </summary>
    public string ResxPath { get; set; } = string.Empty;

    public SelectProjectResourceRequest()
    {
    }

    public SelectProjectResourceRequest(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
        ResourceName = reader.ReadString(nameof(ResourceName));
        ResxPath = reader.ReadString(nameof(ResxPath));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
        writer.Write(nameof(ResourceName), ResourceName);
        writer.Write(nameof(ResxPath), ResxPath);
    }
}
