/*
 * Carries a session, a resource name and a form resx path, written and read in that order under
 * their property names.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class SelectLocalWithResxRequest : Request
{
    public SessionId SessionId { get; set; }
    /// <summary>
    /// This is empty by default, while FormResxPath below has no initializer and starts null.
    /// </summary>
    public string ResourceName { get; set; } = string.Empty;
    public string FormResxPath { get; set; }

    public SelectLocalWithResxRequest()
    {
    }

    public SelectLocalWithResxRequest(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
        ResourceName = reader.ReadString(nameof(ResourceName));
        FormResxPath = reader.ReadString(nameof(FormResxPath));
    }

    /// <summary>
    /// Keep this order and these keys in step with ReadProperties.
    /// </summary>
    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
        writer.Write(nameof(ResourceName), ResourceName);
        writer.Write(nameof(FormResxPath), FormResxPath);
    }
}
