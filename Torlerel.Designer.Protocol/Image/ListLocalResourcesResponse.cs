/*
 * Flattens the resource items into a count followed by three keys per item, each suffixed with the
 * item's index, and rebuilds the list from those keys.
 */
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class ListLocalResourcesResponse : Response
{
    public List<ResourceItem> Items { get; set; } = new();

    public ListLocalResourcesResponse()
    {
    }

    public ListLocalResourcesResponse(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        // For two items the keys run Items_Count, then ResourceName_0, DisplayName_0, Scope_0,
        // ResourceName_1 and so on; a negative count makes the List constructor throw.
        var count = reader.ReadInt32("Items_Count");
        Items = new List<ResourceItem>(count);
        for (var i = 0; i < count; i++)
        {
            // Null strings become empty, and Scope is a plain int cast, so a number outside
            // ResourceScope's members yields an unnamed enum value.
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
