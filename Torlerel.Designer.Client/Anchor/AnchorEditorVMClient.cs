/*
 * Carries the anchor editor's two requests to the server, each tagged with the session id, using
 * the session and the client that Create takes from the editor's provider. A missing service
 * leaves a null field, so the later request throws, which AnchorEditor catches.
 */
using System;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Anchor;

namespace Torlerel.Designer.Client.Anchor
{
    public class AnchorEditorVMClient
    {
        private readonly DesignerSession _session;
        private readonly IDesignToolsClient _client;

        public static AnchorEditorVMClient Create(IServiceProvider provider)
        {
            var session = (DesignerSession)provider.GetService(typeof(DesignerSession));
            var client = (IDesignToolsClient)provider.GetService(typeof(IDesignToolsClient));
            return new AnchorEditorVMClient(session, client);
        }

        private AnchorEditorVMClient(DesignerSession session, IDesignToolsClient client)
        {
            _session = session;
            _client = client;
        }

        public GetCurrentAnchorStateResponse GetCurrentState(object value)
        {
            var request = new GetCurrentAnchorStateRequest { SessionId = _session.Id, Value = value };
            return _client.SendRequest<GetCurrentAnchorStateResponse>(request);
        }

        /// <summary>
        /// anchorValue is the sum of the checked edges' bits, so Top and Left give 1 + 4 = 5;
        /// Result is the value the server built from it.
        /// </summary>
        public object SetValue(int anchorValue)
        {
            var request = new SetAnchorValueRequest { SessionId = _session.Id, Value = anchorValue };
            var response = _client.SendRequest<SetAnchorValueResponse>(request);
            return response.Result;
        }
    }
}
