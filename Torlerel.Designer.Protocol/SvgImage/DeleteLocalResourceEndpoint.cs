/*
 * Declares the DeleteLocalResource endpoint as a shared composition part that binds
 * DeleteLocalResourceRequest to DeleteLocalResourceResponse and constructs both from a data pipe
 * reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Torlerel.Designer.Protocol.SvgImage
{
    [Shared]
    [ExportEndpoint]
    public class DeleteLocalResourceEndpoint : Endpoint<DeleteLocalResourceRequest, DeleteLocalResourceResponse>
    {
        /// <summary>
        /// Drops "Endpoint" from the class name, leaving "DeleteLocalResource", so the name follows
        /// the class name.
        /// </summary>
        public override string Name => nameof(DeleteLocalResourceEndpoint).Replace("Endpoint", "");
        protected override DeleteLocalResourceRequest CreateRequest(IDataPipeReader reader) => new DeleteLocalResourceRequest(reader);
        protected override DeleteLocalResourceResponse CreateResponse(IDataPipeReader reader) => new DeleteLocalResourceResponse(reader);
    }
}
