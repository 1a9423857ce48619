/*
 * Request messages for the SvgImage endpoints, each carrying a SessionId plus a few strings or one
 * object. Every request pairs a reader constructor, which the matching endpoint's CreateRequest
 * calls, with ReadProperties and WriteProperties that key each field by its property name through
 * nameof. The writing and reading sides must list the same names with the same types, so renaming
 * a property also renames its key on the wire. Strings that start as empty are written as empty
 * when never set, while those without a default go out as null.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Resources;

namespace Torlerel.Designer.Protocol.SvgImage
{
    /// <summary>
    /// Carries a resource name and a file path alongside the session.
    /// </summary>
    public class AddLocalResourceRequest : Request
    {
        /// <summary>
        /// The empty constructor builds a request whose properties are set before writing; the
        /// reader overload is the one AddLocalResourceEndpoint.CreateRequest calls.
        /// </summary>
        public AddLocalResourceRequest() : base() { }
        public AddLocalResourceRequest(IDataPipeReader reader) : base(reader) { }
        
        public SessionId SessionId { get; set; }
        /// <summary>
        /// Defaults to an empty string, so a request sent without setting it writes an empty value
        /// rather than null.
        /// </summary>
        public string ResourceName { get; set; } = string.Empty;
        public string FilePath { get; set; } = string.Empty;
        
        /// <summary>
        /// Reads SessionId, ResourceName and FilePath under the same keys WriteProperties uses;
        /// keep the two methods in step when a field is added.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            ResourceName = reader.ReadString(nameof(ResourceName));
            FilePath = reader.ReadString(nameof(FilePath));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(ResourceName), ResourceName);
            writer.Write(nameof(FilePath), FilePath);
        }
    }

    /// <summary>
    /// Same shape as AddLocalResourceRequest without the file path: only the session and the
    /// resource name travel.
    /// </summary>
    public class DeleteLocalResourceRequest : Request
    {
        public DeleteLocalResourceRequest() : base() { }
        public DeleteLocalResourceRequest(IDataPipeReader reader) : base(reader) { }
        
        public SessionId SessionId { get; set; }
        public string ResourceName { get; set; } = string.Empty;
        
        /// <summary>
        /// Mirrors WriteProperties key for key, reading the session first and then the name.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            ResourceName = reader.ReadString(nameof(ResourceName));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(ResourceName), ResourceName);
        }
    }

    /// <summary>
    /// The only request here whose payload is an untyped object, so it goes through ReadObject and
    /// WriteObject instead of the typed string overloads.
    /// </summary>
    public class GetCurrentImageInfoRequest : Request
    {
        public GetCurrentImageInfoRequest() : base() { }
        public GetCurrentImageInfoRequest(IDataPipeReader reader) : base(reader) { }
        
        public SessionId SessionId { get; set; }
        /// <summary>
        /// Has no default, so it stays null unless set before writing.
        /// </summary>
        public object  Value { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            Value = reader.ReadObject(nameof(Value));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.WriteObject(nameof(Value), Value);
        }
    }

    /// <summary>
    /// Holds only the session; the four path strings come back in GetProjectPathsResponse.
    /// </summary>
    public class GetProjectPathsRequest : Request
    {
        public GetProjectPathsRequest() : base() { }
        public GetProjectPathsRequest(IDataPipeReader reader) : base(reader) { }
        
        public SessionId SessionId { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
        }
    }

    /// <summary>
    /// Session-only, identical on the wire to GetProjectPathsRequest; the two differ only in class
    /// and in the endpoint that creates them.
    /// </summary>
    public class ListLocalResourcesRequest : Request
    {
        public ListLocalResourcesRequest() : base() { }
        public ListLocalResourcesRequest(IDataPipeReader reader) : base(reader) { }
        public SessionId SessionId { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
        }
    }

    /// <summary>
    /// Adds a form .resx path to the session for the ListLocalWithResx endpoint.
    /// </summary>
    public class ListLocalWithResxRequest : Request
    {
        public ListLocalWithResxRequest() : base() { }
        public ListLocalWithResxRequest(IDataPipeReader reader) : base(reader) { }
        public SessionId SessionId { get; set; }
        /// <summary>
        /// Unlike the ResourceName properties, this has no default, so it stays null unless set.
        /// </summary>
        public string FormResxPath { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            FormResxPath = reader.ReadString(nameof(FormResxPath));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(FormResxPath), FormResxPath);
        }
    }

    /// <summary>
    /// Carries FormResxPathToExclude next to the session for the ListProjectResxFiles endpoint.
    /// </summary>
    public class ListProjectResxFilesRequest : Request
    {
        public ListProjectResxFilesRequest() : base() { }
        public ListProjectResxFilesRequest(IDataPipeReader reader) : base(reader) { }
        public SessionId SessionId { get; set; }
        /// <summary>
        /// No default, so leaving it unset sends null rather than an empty string.
        /// </summary>
        public string FormResxPathToExclude { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            FormResxPathToExclude = reader.ReadString(nameof(FormResxPathToExclude));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(FormResxPathToExclude), FormResxPathToExclude);
        }
    }

    /// <summary>
    /// Session plus one resource name, with the same keys and layout as DeleteLocalResourceRequest.
    /// </summary>
    public class SelectLocalResourceRequest : Request
    {
        public SelectLocalResourceRequest() : base() { }
        public SelectLocalResourceRequest(IDataPipeReader reader) : base(reader) { }
        
        public SessionId SessionId { get; set; }
        public string ResourceName { get; set; } = string.Empty;
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            ResourceName = reader.ReadString(nameof(ResourceName));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(ResourceName), ResourceName);
        }
    }

    /// <summary>
    /// Extends SelectLocalResourceRequest with FormResxPath, written last after the session and the
    /// name.
    /// </summary>
    public class SelectLocalWithResxRequest : Request
    {
        public SelectLocalWithResxRequest() : base() { }
        public SelectLocalWithResxRequest(IDataPipeReader reader) : base(reader) { }
        
        public SessionId SessionId { get; set; }
        public string ResourceName { get; set; } = string.Empty;
        /// <summary>
        /// Has no default while ResourceName does, so an unset value here goes out as null but an
        /// unset name as empty.
        /// </summary>
        public string FormResxPath { get; set; }
        
        /// <summary>
        /// Reads the three keys in the order WriteProperties writes them.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            ResourceName = reader.ReadString(nameof(ResourceName));
            FormResxPath = reader.ReadString(nameof(FormResxPath));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(ResourceName), ResourceName);
            writer.Write(nameof(FormResxPath), FormResxPath);
        }
    }

    /// <summary>
    /// Pairs a resource name with ResxPath; both start as empty strings, so an unset path is sent
    /// as empty rather than null.
    /// </summary>
    public class SelectProjectResourceRequest : Request
    {
        public SelectProjectResourceRequest() : base() { }
        public SelectProjectResourceRequest(IDataPipeReader reader) : base(reader) { }
        
        public SessionId SessionId { get; set; }
        public string ResourceName { get; set; } = string.Empty;
        public string ResxPath { get; set; } = string.Empty;
        
        /// <summary>
        /// Reads SessionId, ResourceName and ResxPath under the keys written below.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId(nameof(SessionId));
            ResourceName = reader.ReadString(nameof(ResourceName));
            ResxPath = reader.ReadString(nameof(ResxPath));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(SessionId), SessionId);
            writer.Write(nameof(ResourceName), ResourceName);
            writer.Write(nameof(ResxPath), ResxPath);
        }
    }
}
