/*
 * Flattens a list of resx file descriptions into a Files_Count key followed by seven string keys
 * per file, each suffixed with the file's index, and rebuilds the list from them on read.
 */
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class ListProjectResxFilesResponse : Response
{
    public List<ResxFileInfo> Files { get; set; } = new();

    public ListProjectResxFilesResponse()
    {
    }

    public ListProjectResxFilesResponse(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        // With one file the keys are Files_Count, Path_0, DisplayName_0, FileName_0,
        // FileNameWithoutExtension_0, RelativePath_0, Directory_0 and ResourceClassName_0.
        var count = reader.ReadInt32("Files_Count");
        Files = new List<ResxFileInfo>(count);
        for (var i = 0; i < count; i++)
        {
            // Every string read as null becomes empty, so a rebuilt ResxFileInfo never holds null
            // in these seven fields.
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
        writer.Write("Files_Count", Files.Count);
        for (var i = 0; i < Files.Count; i++)
        {
            var file = Files[i];
            writer.Write($"Path_{i}", file.Path);
            writer.Write($"DisplayName_{i}", file.DisplayName);
            writer.Write($"FileName_{i}", file.FileName);
            writer.Write($"FileNameWithoutExtension_{i}", file.FileNameWithoutExtension);
            writer.Write($"RelativePath_{i}", file.RelativePath);
            // Only Directory and ResourceClassName are replaced by empty when null; the first five
            // fields are passed to Write as they are.
            writer.Write($"Directory_{i}", file.Directory ?? string.Empty);
            writer.Write($"ResourceClassName_{i}", file.ResourceClassName ?? string.Empty);
        }
    }
}
