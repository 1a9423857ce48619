// Stand-in for the designer SDK (Microsoft.DotNet.DesignTools): written from this project's call
// sites, with only the members they use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Microsoft.DotNet.DesignTools.Client
{
    public class DesignerSession
    {
        public DesignerSession(SessionId id)
        {
            Id = id;
        }

        public SessionId Id { get; }
    }

    public interface IDesignToolsClient
    {
        TResponse SendRequest<TResponse>(Request request) where TResponse : Response;
    }

    /// <summary>
    /// Client and server share one process here: the request is written into a pipe and rebuilt
    /// by its endpoint, handled by the handler exported under the endpoint's name, and the response
    /// comes back through a pipe the same way.
    /// </summary>
    public class InProcessDesignToolsClient : IDesignToolsClient
    {
        private readonly List<Endpoint> _endpoints = new List<Endpoint>();
        private readonly Dictionary<string, Type> _handlerTypes = new Dictionary<string, Type>(StringComparer.Ordinal);

        /// <param name="parts">The assemblies holding the exported endpoints and request handlers.</param>
        public InProcessDesignToolsClient(params Assembly[] parts)
        {
            foreach (var type in parts.SelectMany(part => part.GetTypes()))
            {
                if (type.IsDefined(typeof(ExportEndpointAttribute), false))
                    _endpoints.Add((Endpoint)Activator.CreateInstance(type));

                var export = type.GetCustomAttribute<ExportRequestHandlerAttribute>(false);
                if (export != null)
                    _handlerTypes[export.Name] = type;
            }
        }

        public TResponse SendRequest<TResponse>(Request request) where TResponse : Response
        {
            var endpoint = _endpoints.SingleOrDefault(e => e.RequestType == request.GetType())
                ?? throw new InvalidOperationException($"No endpoint is exported for {request.GetType().FullName}.");
            if (!_handlerTypes.TryGetValue(endpoint.Name, out var handlerType))
                throw new InvalidOperationException($"No request handler is exported under '{endpoint.Name}'.");

            var requestPipe = new KeyedDataPipe();
            request.WriteTo(requestPipe);
            var handler = (RequestHandler)Activator.CreateInstance(handlerType, nonPublic: true);
            var response = handler.Handle(endpoint.ReadRequest(requestPipe));

            var responsePipe = new KeyedDataPipe();
            response.WriteTo(responsePipe);
            return (TResponse)endpoint.ReadResponse(responsePipe);
        }
    }
}
