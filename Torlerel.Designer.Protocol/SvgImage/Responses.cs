/*
 * Replies for the SvgImage endpoints, each serialized through ReadProperties and WriteProperties
 * under named keys. The Add and Delete replies carry no fields, GetCurrentImageInfo and
 * GetProjectPaths carry flat strings and one flag, the three list replies flatten a collection
 * into a count key followed by index-suffixed keys for each element, and the three Select replies
 * wrap one untyped result. The list readers rebuild each collection from its count and replace any
 * null string they read with an empty one, restoring the data types' defaults.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Torlerel.Designer.Protocol.SvgImage
{
    /// <summary>
    /// Both serialization methods are empty, so nothing but the reply itself crosses the pipe.
    /// </summary>
    public class AddLocalResourceResponse : Response
    {
        public AddLocalResourceResponse() : base() { }
        public AddLocalResourceResponse(IDataPipeReader reader) : base(reader) { }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }

    /// <summary>
    /// Also empty on the wire, matching AddLocalResourceResponse.
    /// </summary>
    public class DeleteLocalResourceResponse : Response
    {
        public DeleteLocalResourceResponse() : base() { }
        public DeleteLocalResourceResponse(IDataPipeReader reader) : base(reader) { }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }

    /// <summary>
    /// Returns five flat fields for the value sent in GetCurrentImageInfoRequest, written and read
    /// in the same order.
    /// </summary>
    public class GetCurrentImageInfoResponse : Response
    {
        public GetCurrentImageInfoResponse() : base() { }
        public GetCurrentImageInfoResponse(IDataPipeReader reader) : base(reader) { }
        
        /// <summary>
        /// None of these strings has a default, and this reader does not replace nulls the way the
        /// list replies do, so callers may see null.
        /// </summary>
        public string ResourceName { get; set; }
        public bool HasSvgSource { get; set; }
        public string LocalResourceName { get; set; }
        public string SvgSource { get; set; }
        public string ResourceClassName { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            ResourceName = reader.ReadString(nameof(ResourceName));
            HasSvgSource = reader.ReadBoolean(nameof(HasSvgSource));
            LocalResourceName = reader.ReadString(nameof(LocalResourceName));
            SvgSource = reader.ReadString(nameof(SvgSource));
            ResourceClassName = reader.ReadString(nameof(ResourceClassName));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(ResourceName), ResourceName);
            writer.Write(nameof(HasSvgSource), HasSvgSource);
            writer.Write(nameof(LocalResourceName), LocalResourceName);
            writer.Write(nameof(SvgSource), SvgSource);
            writer.Write(nameof(ResourceClassName), ResourceClassName);
        }
    }

    /// <summary>
    /// Setters are private, so values come either from the four-argument constructor or from
    /// ReadProperties.
    /// </summary>
    public class GetProjectPathsResponse : Response
    {
        public GetProjectPathsResponse() : base() { }
        public GetProjectPathsResponse(IDataPipeReader reader) : base(reader) { }
        
        public string ProjectDir { get; private set; }
        public string FormResx { get; private set; }
        public string ResourcesResx { get; private set; }
        public string RootNamespace { get; private set; }
        
        /// <summary>
        /// Stores the four strings as given, with no null or path checks.
        /// </summary>
        public GetProjectPathsResponse(string projectDir, string formResx, string resourcesResx, string rootNamespace)
        {
            ProjectDir = projectDir;
            FormResx = formResx;
            ResourcesResx = resourcesResx;
            RootNamespace = rootNamespace;
        }
        
        /// <summary>
        /// Reads the four keys WriteProperties writes, in the same order.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            ProjectDir = reader.ReadString(nameof(ProjectDir));
            FormResx = reader.ReadString(nameof(FormResx));
            ResourcesResx = reader.ReadString(nameof(ResourcesResx));
            RootNamespace = reader.ReadString(nameof(RootNamespace));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(ProjectDir), ProjectDir);
            writer.Write(nameof(FormResx), FormResx);
            writer.Write(nameof(ResourcesResx), ResourcesResx);
            writer.Write(nameof(RootNamespace), RootNamespace);
        }
    }

    /// <summary>
    /// Flattens Items into Items_Count plus ResourceName_i, DisplayName_i and Scope_i for each
    /// index i.
    /// </summary>
    public class ListLocalResourcesResponse : Response
    {
        public ListLocalResourcesResponse() : base() { }
        public ListLocalResourcesResponse(IDataPipeReader reader) : base(reader) { }
        
        public List<ResourceItem> Items { get; set; } = new List<ResourceItem>();
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The count comes first so the loop knows how many indexed keys follow; zero gives an
            // empty list, and a negative value makes the List constructor throw
            // ArgumentOutOfRangeException.
            var count = reader.ReadInt32("Items_Count");
            Items = new List<ResourceItem>(count);
            
            for (int i = 0; i < count; i++)
            {
                // Null strings become empty, matching ResourceItem's defaults; Scope is cast from
                // its integer without a range check, so a value other than 0 or 1 becomes an
                // unnamed ResourceScope.
                Items.Add(new ResourceItem
                {
                    ResourceName = reader.ReadString($"ResourceName_{i}") ?? string.Empty,
                    DisplayName = reader.ReadString($"DisplayName_{i}") ?? string.Empty,
                    Scope = (ResourceScope)reader.ReadInt32($"Scope_{i}")
                });
            }
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Example: two items produce Items_Count = 2, then ResourceName_0, DisplayName_0,
            // Scope_0, ResourceName_1, DisplayName_1 and Scope_1, with Scope sent as 0 for Local
            // or 1 for Project.
            writer.Write("Items_Count", Items.Count);
            
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                // Strings go out as they stand, so a null set by the caller is sent as null and
                // only the reader restores the empty default.
                writer.Write($"ResourceName_{i}", item.ResourceName);
                writer.Write($"DisplayName_{i}", item.DisplayName);
                writer.Write($"Scope_{i}", (int)item.Scope);
            }
        }
    }

    /// <summary>
    /// Serializes exactly like ListLocalResourcesResponse: Items_Count, then three index-suffixed
    /// keys for each ResourceItem.
    /// </summary>
    public class ListLocalWithResxResponse : Response
    {
        public ListLocalWithResxResponse() : base() { }
        public ListLocalWithResxResponse(IDataPipeReader reader) : base(reader) { }
        
        public List<ResourceItem> Items { get; set; } = new List<ResourceItem>();
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Zero yields an empty list; elements are rebuilt in index order, so the list keeps
            // the sender's order.
            var count = reader.ReadInt32("Items_Count");
            Items = new List<ResourceItem>(count);
            
            for (int i = 0; i < count; i++)
            {
                // Same null-to-empty handling and unchecked Scope cast as the
                // ListLocalResourcesResponse reader.
                Items.Add(new ResourceItem
                {
                    ResourceName = reader.ReadString($"ResourceName_{i}") ?? string.Empty,
                    DisplayName = reader.ReadString($"DisplayName_{i}") ?? string.Empty,
                    Scope = (ResourceScope)reader.ReadInt32($"Scope_{i}")
                });
            }
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Items_Count", Items.Count);
            
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                writer.Write($"ResourceName_{i}", item.ResourceName);
                writer.Write($"DisplayName_{i}", item.DisplayName);
                writer.Write($"Scope_{i}", (int)item.Scope);
            }
        }
    }

    /// <summary>
    /// Flattens Files into Files_Count plus seven index-suffixed keys for each ResxFileInfo.
    /// </summary>
    public class ListProjectResxFilesResponse : Response
    {
        public ListProjectResxFilesResponse() : base() { }
        public ListProjectResxFilesResponse(IDataPipeReader reader) : base(reader) { }
        
        public List<ResxFileInfo> Files { get; set; } = new List<ResxFileInfo>();
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Example: one file is read from Files_Count = 1 and then Path_0 through
            // ResourceClassName_0; any string that comes back null is stored as empty, including
            // ResourceClassName, whose property has no default of its own.
            var count = reader.ReadInt32("Files_Count");
            Files = new List<ResxFileInfo>(count);
            
            for (int i = 0; i < count; i++)
            {
                Files.Add(new ResxFileInfo
                {
                    Path = reader.ReadString($"Path_{i}") ?? string.Empty,
                    DisplayName = reader.ReadString($"DisplayName_{i}") ?? string.Empty,
                    FileName = reader.ReadString($"FileName_{i}") ?? string.Empty,
                    FileNameWithoutExtension = reader.ReadString($"FileNameWithoutExtension_{i}") ?? string.Empty,
                    RelativePath = reader.ReadString($"RelativePath_{i}") ?? string.Empty,
                    Directory = reader.ReadString($"Directory_{i}") ?? string.Empty,
                    ResourceClassName = reader.ReadString($"ResourceClassName_{i}") ?? string.Empty
                });
            }
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Writes the count before any indexed key so the reader can size its list and its
            // loop.
            writer.Write("Files_Count", Files.Count);
            
            for (int i = 0; i < Files.Count; i++)
            {
                var file = Files[i];
                writer.Write($"Path_{i}", file.Path);
                writer.Write($"DisplayName_{i}", file.DisplayName);
                writer.Write($"FileName_{i}", file.FileName);
                writer.Write($"FileNameWithoutExtension_{i}", file.FileNameWithoutExtension);
                writer.Write($"RelativePath_{i}", file.RelativePath);
                // Directory and ResourceClassName are coalesced to empty before writing while the
                // other five strings go out as they stand; ResourceClassName starts as null in
                // ResxFileInfo, so without this it would be sent as null.
                writer.Write($"Directory_{i}", file.Directory ?? string.Empty);
                writer.Write($"ResourceClassName_{i}", file.ResourceClassName ?? string.Empty);
            }
        }
    }

    /// <summary>
    /// Wraps one untyped result sent through WriteObject, the same shape as the other two Select
    /// replies.
    /// </summary>
    public class SelectLocalResourceResponse : Response
    {
         public SelectLocalResourceResponse() : base() { }
        public SelectLocalResourceResponse(IDataPipeReader reader) : base(reader) { }
        
        /// <summary>
        /// Has no default, so an unset result is written as null.
        /// </summary>
        public object Result { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Result = reader.ReadObject(nameof(Result));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Result), Result);
        }
    }

    /// <summary>
    /// Same single Result field and key as SelectLocalResourceResponse.
    /// </summary>
    public class SelectLocalWithResxResponse : Response
    {
        public SelectLocalWithResxResponse() : base() { }
        public SelectLocalWithResxResponse(IDataPipeReader reader) : base(reader) { }
        
        public object Result { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Result = reader.ReadObject(nameof(Result));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Result), Result);
        }
    }

    /// <summary>
    /// Same single Result field and key as the other two Select replies.
    /// </summary>
    public class SelectProjectResourceResponse : Response
    {
        public SelectProjectResourceResponse() : base() { }
        public SelectProjectResourceResponse(IDataPipeReader reader) : base(reader) { }
        
        public object Result { get; set; }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Result = reader.ReadObject(nameof(Result));
        }
        
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Result), Result);
        }
    }
}
