/*
 * Declares the ListProjectResxFiles endpoint as a shared composition part that answers
 * ListProjectResxFilesRequest with a flattened list of ResxFileInfo entries, both read from a pipe
 * reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Torlerel.Designer.Protocol.SvgImage
{
    [Shared]
    [ExportEndpoint]
    public class ListProjectResxFilesEndpoint : Endpoint<ListProjectResxFilesRequest, ListProjectResxFilesResponse>
    {
        /// <summary>
        /// Produces "ListProjectResxFiles" by stripping "Endpoint" from the class name, so renaming
        /// the class changes it.
        /// </summary>
        public override string Name => nameof(ListProjectResxFilesEndpoint).Replace("Endpoint", "");
        protected override ListProjectResxFilesRequest CreateRequest(IDataPipeReader reader) => new ListProjectResxFilesRequest(reader);
        protected override ListProjectResxFilesResponse CreateResponse(IDataPipeReader reader) => new ListProjectResxFilesResponse(reader);
    }
}
