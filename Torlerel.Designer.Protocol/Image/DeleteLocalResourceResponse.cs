/*
 * The response for deleting a local resource is empty: no properties are read or written, so a
 * reply carries only what the base Response handles.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class DeleteLocalResourceResponse : Response
{
    public DeleteLocalResourceResponse()
    {
    }

    public DeleteLocalResourceResponse(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
    }
}
