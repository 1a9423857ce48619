/*
 * Serializes its resource items in the same layout as the local-resources list: an Items_Count
 * key, then ResourceName_i, DisplayName_i and Scope_i for each index i.
 */
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class ListLocalWithResxResponse : Response
{
    public List<ResourceItem> Items { get; set; } = new();

    public ListLocalWithResxResponse()
    {
    }

    public ListLocalWithResxResponse(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        var count = reader.ReadInt32("Items_Count");
        // The capacity comes from the count that was read, so a negative count throws here before
        // any item is read.
        Items = new List<ResourceItem>(count);
        for (var i = 0; i < count; i++)
        {
            // Null names become empty strings, and Scope is cast from int without being checked
            // against ResourceScope.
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
        for (var i = 0; i < Items.Count; i++)
        {
            var item = Items[i];
            writer.Write($"ResourceName_{i}", item.ResourceName);
            writer.Write($"DisplayName_{i}", item.DisplayName);
            writer.Write($"Scope_{i}", (int)item.Scope);
        }
    }
}
