/*
 * Declares the AddLocalResource endpoint as a shared composition part that pairs
 * AddLocalResourceRequest with AddLocalResourceResponse, building each from a data pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Torlerel.Designer.Protocol.SvgImage
{
    [Shared]
    [ExportEndpoint]
    public class AddLocalResourceEndpoint : Endpoint<AddLocalResourceRequest, AddLocalResourceResponse>
    {
        /// <summary>
        /// Strips "Endpoint" from the class name, giving "AddLocalResource"; renaming the class
        /// changes this name.
        /// </summary>
        public override string Name => nameof(AddLocalResourceEndpoint).Replace("Endpoint", "");
        protected override AddLocalResourceRequest CreateRequest(IDataPipeReader reader) => new AddLocalResourceRequest(reader);
        protected override AddLocalResourceResponse CreateResponse(IDataPipeReader reader) => new AddLocalResourceResponse(reader);
    }
}
