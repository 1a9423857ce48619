/*
 * Holds the reply to a local-resource selection as one untyped Result. WriteProperties sends it
 * through the data pipe with WriteObject, and ReadProperties rebuilds it with ReadObject under the
 * same property name.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

/// <summary>
/// Result is an untyped object, possibly null, sent through WriteObject.
/// </summary>
public class SelectLocalResourceResponse : Response
{
    public object Result { get; set; }

    public SelectLocalResourceResponse()
    {
    }

    public SelectLocalResourceResponse(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        // The key must match the name WriteProperties uses, or the value will not pair up when
        // read back.
        Result = reader.ReadObject(nameof(Result));
    }

    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.WriteObject(nameof(Result), Result);
    }
}
