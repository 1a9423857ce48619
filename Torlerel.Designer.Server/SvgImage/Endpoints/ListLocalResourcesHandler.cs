/*
 * Answers ListLocalResources with one Local-scope item per entry in SvgImageTypeConverter's shared
 * local-resource dictionary, using the key as both resource name and display name. An empty
 * dictionary gives an empty list.
 */
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.SvgImage;
using Torlerel.TypeConverters;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("ListLocalResources")]
    internal class ListLocalResourcesHandler : RequestHandler<ListLocalResourcesRequest, ListLocalResourcesResponse>
    {
        public override ListLocalResourcesResponse HandleRequest(ListLocalResourcesRequest request)
        {
            ListLocalResourcesResponse response = new ListLocalResourcesResponse();

            // Enumerates inside the lock, so the backfill in SelectLocalWithResxHandler, which
            // takes the same lock, cannot change the dictionary mid-enumeration.
            lock (SvgImageTypeConverter._localResources)
            {
                foreach (KeyValuePair<string, string> kvp in SvgImageTypeConverter._localResources)
                {
                    response.Items.Add(new ResourceItem
                    {
                        ResourceName = kvp.Key,
                        DisplayName = kvp.Key,
                        Scope = ResourceScope.Local
                    });
                }
            }

            return response;
        }
    }
}
