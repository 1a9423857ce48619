// Stand-in for the designer SDK (Microsoft.DotNet.DesignTools): written from this project's call
// sites, with only the members they use.
using System;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Microsoft.DotNet.DesignTools.Protocol.Endpoints
{
    public abstract class Request
    {
        protected Request()
        {
        }

        protected Request(IDataPipeReader reader)
        {
            ReadProperties(reader);
        }

        protected abstract void ReadProperties(IDataPipeReader reader);

        protected abstract void WriteProperties(IDataPipeWriter writer);

        internal void WriteTo(IDataPipeWriter writer) => WriteProperties(writer);
    }

    public abstract class Response
    {
        protected Response()
        {
        }

        protected Response(IDataPipeReader reader)
        {
            ReadProperties(reader);
        }

        protected abstract void ReadProperties(IDataPipeReader reader);

        protected abstract void WriteProperties(IDataPipeWriter writer);

        internal void WriteTo(IDataPipeWriter writer) => WriteProperties(writer);
    }

    /// <summary>
    /// Pairs a request with its response; Name is the channel that the handler is exported under.
    /// </summary>
    public abstract class Endpoint
    {
        public abstract string Name { get; }

        internal abstract Type RequestType { get; }

        internal abstract Request ReadRequest(IDataPipeReader reader);

        internal abstract Response ReadResponse(IDataPipeReader reader);
    }

    public abstract class Endpoint<TRequest, TResponse> : Endpoint
        where TRequest : Request
        where TResponse : Response
    {
        protected abstract TRequest CreateRequest(IDataPipeReader reader);

        protected abstract TResponse CreateResponse(IDataPipeReader reader);

        internal override Type RequestType => typeof(TRequest);

        internal override Request ReadRequest(IDataPipeReader reader) => CreateRequest(reader);

        internal override Response ReadResponse(IDataPipeReader reader) => CreateResponse(reader);
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ExportEndpointAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ExportRequestHandlerAttribute : Attribute
    {
        public ExportRequestHandlerAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public abstract class RequestHandler
    {
        internal abstract Response Handle(Request request);
    }

    public abstract class RequestHandler<TRequest, TResponse> : RequestHandler
        where TRequest : Request
        where TResponse : Response
    {
        public abstract TResponse HandleRequest(TRequest request);

        /// <summary>
        /// The design surface's host registered for the session, or null for an unknown session.
        /// </summary>
        protected IDesignerHost GetDesignerHost(SessionId sessionId) => DesignerSessionRegistry.GetDesignerHost(sessionId);

        internal override Response Handle(Request request) => HandleRequest((TRequest)request);
    }
}
