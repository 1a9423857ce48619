/*
 * Relays content-alignment editor calls to the design-tools server and tags each request with the
 * designer session's id. Create takes the session and the client from a service provider.
 * GetCurrentState asks for the state of a value, and SetValue sends an integer alignment and
 * returns the response's Result object.
 */
using System;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.ContentAlignment;

namespace Torlerel.Designer.Client.ContentAlignment
{
    public class ContentAlignmentEditorVMClient
    {
        private readonly DesignerSession _session;
        private readonly IDesignToolsClient _client;

        public static ContentAlignmentEditorVMClient Create(IServiceProvider provider)
        {
            // If a service is not registered, GetService returns null and the cast keeps that
            // null, so the failure only shows later, when a request reads _session.Id.
            var session = (DesignerSession)provider.GetService(typeof(DesignerSession));
            var client = (IDesignToolsClient)provider.GetService(typeof(IDesignToolsClient));
            return new ContentAlignmentEditorVMClient(session, client);
        }

        private ContentAlignmentEditorVMClient(DesignerSession session, IDesignToolsClient client)
        {
            _session = session;
            _client = client;
        }

        public GetCurrentContentAlignmentStateResponse GetCurrentState(object value)
        {
            var request = new GetCurrentContentAlignmentStateRequest { SessionId = _session.Id, Value = value };
            return _client.SendRequest<GetCurrentContentAlignmentStateResponse>(request);
        }

        public object SetValue(int alignValue)
        {
            var request = new SetContentAlignmentValueRequest { SessionId = _session.Id, Value = alignValue };
            var response = _client.SendRequest<SetContentAlignmentValueResponse>(request);
            return response.Result;
        }
    }
}
