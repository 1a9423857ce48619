/*
 * Sends a session and one resx path under the key "FormResxPathToExclude", and both are read back
 * in the order they are written.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class ListProjectResxFilesRequest : Request
{
    public SessionId SessionId { get; set; }
    /// <summary>
    /// It has no initializer, so a request built with the parameterless constructor leaves it null
    /// unless it is set.
    /// </summary>
    public string FormResxPathToExclude { get; set; }

    public ListProjectResxFilesRequest()
    {
    }

    public ListProjectResxFilesRequest(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        SessionId = reader.ReadSessionId(nameof(SessionId));
        FormResxPathToExclude = reader.ReadString(nameof(FormResxPathToExclude));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(SessionId), SessionId);
        writer.Write(nameof(FormResxPathToExclude), FormResxPathToExclude);
    }
}
