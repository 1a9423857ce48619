/*
 * The response for adding a local resource carries no fields: ReadProperties and WriteProperties
 * are both empty, so only what the base Response handles crosses the pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class AddLocalResourceResponse : Response
{
    public AddLocalResourceResponse()
    {
    }

    public AddLocalResourceResponse(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
    }
}
