/*
 * Carries a session, a resource name and a file path for adding a local resource, writing the
 * three values under their property names and reading them back in the same order.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class AddLocalResourceRequest : Request
{
    public SessionId SessionId { get; set; }
    public string ResourceName { get; set; } = string.Empty;
    public string FilePath { get; set; } = string.Empty;

    public AddLocalResourceRequest()
    {
    }

    public AddLocalResourceRequest(IDataPipeReader reader) : base(reader)
    {
    }

    /// <summary>
    /// Must read the same keys in the same order that WriteProperties writes them.
    /// </summary>
    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
        ResourceName = reader.ReadString(nameof(ResourceName));
        FilePath = reader.ReadString(nameof(FilePath));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        // nameof ties each key to its property name, so renaming a property also renames its key
        // on the wire.
        writer.Write(nameof(SessionId), SessionId);
        writer.Write(nameof(ResourceName), ResourceName);
        writer.Write(nameof(FilePath), FilePath);
    }
}
