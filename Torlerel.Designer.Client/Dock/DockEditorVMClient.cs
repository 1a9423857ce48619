/*
 * Sends dock editor requests to the design-tools server, each stamped with the designer session's
 * id. Create takes the session and the client from a service provider. GetCurrentState fetches the
 * state for a value, and SetValue pushes an integer dock value and returns the response's Result
 * object.
 */
using System;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Dock;

namespace Torlerel.Designer.Client.Dock
{
    public class DockEditorVMClient
    {
        private readonly DesignerSession _session;
        private readonly IDesignToolsClient _client;

        public static DockEditorVMClient Create(IServiceProvider provider)
        {
            var session = (DesignerSession)provider.GetService(typeof(DesignerSession));
            var client = (IDesignToolsClient)provider.GetService(typeof(IDesignToolsClient));
            return new DockEditorVMClient(session, client);
        }

        private DockEditorVMClient(DesignerSession session, IDesignToolsClient client)
        {
            _session = session;
            _client = client;
        }

        public GetCurrentDockStateResponse GetCurrentState(object value)
        {
            var request = new GetCurrentDockStateRequest { SessionId = _session.Id, Value = value };
            return _client.SendRequest<GetCurrentDockStateResponse>(request);
        }

        public object SetValue(int dockValue)
        {
            // The integer is forwarded unchecked, and no range is enforced at this point.
            var request = new SetDockValueRequest { SessionId = _session.Id, Value = dockValue };
            var response = _client.SendRequest<SetDockValueResponse>(request);
            return response.Result;
        }
    }
}
