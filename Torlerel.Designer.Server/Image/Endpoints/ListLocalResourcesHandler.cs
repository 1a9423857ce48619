/*
 * Answers the local-resource listing request with one Local-scoped item per entry in the shared
 * in-memory map kept on ImageTypeConverter, using each key as both the resource name and the
 * display name.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.Image;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    /// <summary>
    /// Lists only the in-memory form-level resources; the shared dictionary is locked because other
    /// handlers write to it.
    /// </summary>
    [ExportRequestHandler("Image_ListLocalResources")]
    internal class ListLocalResourcesHandler
        : RequestHandler<ListLocalResourcesRequest, ListLocalResourcesResponse>
    {
        public override ListLocalResourcesResponse HandleRequest(ListLocalResourcesRequest request)
        {
            var response = new ListLocalResourcesResponse();
            lock (TypeConverters.ImageTypeConverter._localResources)
            {
                // Entries come out in the map's enumeration order, an empty map yields an empty
                // list, and .resx entries that are not yet cached are not listed.
                foreach (var entry in TypeConverters.ImageTypeConverter._localResources)
                    response.Items.Add(new ResourceItem
                    {
                        ResourceName = entry.Key,
                        DisplayName = entry.Key,
                        Scope = ResourceScope.Local
                    });
            }
            return response;
        }
    }
}
