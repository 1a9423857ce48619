/*
 * Declares the ListLocalWithResx endpoint as a shared composition part matching
 * ListLocalWithResxRequest to ListLocalWithResxResponse, with both reconstructed from a data pipe
 * reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Torlerel.Designer.Protocol.SvgImage
{
    [Shared]
    [ExportEndpoint]
    public class ListLocalWithResxEndpoint : Endpoint<ListLocalWithResxRequest, ListLocalWithResxResponse>
    {
        /// <summary>
        /// Removing "Endpoint" from the class name leaves "ListLocalWithResx"; the name changes
        /// whenever the class is renamed.
        /// </summary>
        public override string Name => nameof(ListLocalWithResxEndpoint).Replace("Endpoint", "");
        protected override ListLocalWithResxRequest CreateRequest(IDataPipeReader reader) => new ListLocalWithResxRequest(reader);
        protected override ListLocalWithResxResponse CreateResponse(IDataPipeReader reader) => new ListLocalWithResxResponse(reader);
    }
}
