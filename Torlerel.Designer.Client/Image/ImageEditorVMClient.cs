/*
 * Wraps the design-tools requests behind an image property editor: project paths, current image
 * info, resx listings, and adding, deleting and selecting local or project resources. Create takes
 * the designer session and the client from a service provider, and every request carries the
 * session's id. Two calls also store their latest response: RefreshProjectPaths sets ProjectPaths
 * and GetCurrentInfo sets CurrentImageState. Both properties stay null until those calls run, and
 * each call overwrites them. The select methods return only the response's Result object.
 */
using System;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Image;

namespace Torlerel.Designer.Client.Image
{
    public class ImageEditorVMClient
    {
        private readonly DesignerSession _session;
        private readonly IDesignToolsClient _client;

        /// <summary>
        /// Holds the last RefreshProjectPaths response; it is null until that method has run once.
        /// </summary>
        public GetProjectPathsResponse ProjectPaths { get; private set; }

        /// <summary>
        /// Holds the last GetCurrentInfo response; it is null before the first call.
        /// </summary>
        public GetCurrentImageInfoResponse CurrentImageState { get; private set; }

        public static ImageEditorVMClient Create(IServiceProvider provider)
        {
            var session = (DesignerSession)provider.GetService(typeof(DesignerSession));
            var client = (IDesignToolsClient)provider.GetService(typeof(IDesignToolsClient));
            return new ImageEditorVMClient(session, client);
        }

        private ImageEditorVMClient(DesignerSession session, IDesignToolsClient client)
        {
            _session = session;
            _client = client;
        }

        public GetProjectPathsResponse RefreshProjectPaths()
        {
            var request = new GetProjectPathsRequest {  SessionId = _session.Id };
            ProjectPaths = _client.SendRequest<GetProjectPathsResponse>(request);
            return ProjectPaths;
        }

        /// <summary>
        /// With the default null, the request goes out with Value unset, and the reply still
        /// replaces CurrentImageState.
        /// </summary>
        public GetCurrentImageInfoResponse GetCurrentInfo(object value = null)
        {
            var request = new GetCurrentImageInfoRequest { SessionId = _session.Id, Value = value };
            CurrentImageState = _client.SendRequest<GetCurrentImageInfoResponse>(request);
            return CurrentImageState;
        }

        public ListProjectResxFilesResponse RefreshResxFileList(string formResxPath)
        {
            // The form's resx path goes into the FormResxPathToExclude field as given, with no
            // null or empty check here.
            var request = new ListProjectResxFilesRequest { SessionId = _session.Id, FormResxPathToExclude = formResxPath };
            return _client.SendRequest<ListProjectResxFilesResponse>(request);
        }

        public ListLocalResourcesResponse ListLocalResources()
        {
            var request = new ListLocalResourcesRequest { SessionId = _session.Id };
            return _client.SendRequest<ListLocalResourcesResponse>(request);
        }

        public ListLocalWithResxResponse ListLocalWithResx(string formResxPath)
        {
            // formResxPath is sent unchecked, whereas SelectLocalResource switches to a path-less
            // request when the path is empty.
            var request = new ListLocalWithResxRequest { SessionId = _session.Id, FormResxPath = formResxPath };
            return _client.SendRequest<ListLocalWithResxResponse>(request);
        }

        public AddLocalResourceResponse AddLocalResource(string resourceName, string filePath)
        {
            var request = new AddLocalResourceRequest { SessionId = _session.Id, ResourceName = resourceName, FilePath = filePath };
            return _client.SendRequest<AddLocalResourceResponse>(request);
        }

        public DeleteLocalResourceResponse DeleteLocalResource(string resourceName)
        {
            var request = new DeleteLocalResourceRequest { SessionId = _session.Id, ResourceName = resourceName };
            return _client.SendRequest<DeleteLocalResourceResponse>(request);
        }

        /// <summary>
        /// Chooses the request from formResxPath. A non-empty value such as "Form1.resx" sends
        /// SelectLocalWithResxRequest with that path, while null or "" sends
        /// SelectLocalResourceRequest with only the name. Either way the caller gets the response's
        /// Result.
        /// </summary>
        public object SelectLocalResource(string resourceName, string formResxPath)
        {
            if (!string.IsNullOrEmpty(formResxPath))
            {
                var selectLocalWithResxRequest = new SelectLocalWithResxRequest { SessionId = _session.Id, ResourceName = resourceName, FormResxPath = formResxPath };
                var selectLocalWithResxResponse = _client.SendRequest<SelectLocalWithResxResponse>(selectLocalWithResxRequest);
                return selectLocalWithResxResponse.Result;
            }
            else
            {
                var selectLocalResourceRequest = new SelectLocalResourceRequest { SessionId = _session.Id, ResourceName = resourceName };
                var selectLocalResourceResponse = _client.SendRequest<SelectLocalResourceResponse>(selectLocalResourceRequest);
                return selectLocalResourceResponse.Result;
            }
        }

        /// <summary>
        /// This method has no branch, so resxPath is sent as given even when it is null or empty.
        /// </summary>
        public object SelectProjectResource(string resourceName, string resxPath)
        {
            var request = new SelectProjectResourceRequest { SessionId = _session.Id, ResourceName = resourceName, ResxPath = resxPath };
            var response = _client.SendRequest<SelectProjectResourceResponse>(request);
            return response.Result;
        }
    }
}
