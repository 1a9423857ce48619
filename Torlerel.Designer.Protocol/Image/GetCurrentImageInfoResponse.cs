/*
 * Returns five values describing the current image, four strings and the HasImageSource flag,
 * written and read in one fixed order by property name.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class GetCurrentImageInfoResponse : Response
{
    /// <summary>
    /// None of the string properties has an initializer, so they are null on a new instance until
    /// set.
    /// </summary>
    public string ResourceName { get; set; }
    public bool HasImageSource { get; set; }
    public string LocalResourceName { get; set; }
    public string ImageSource { get; set; }
    public string ResourceClassName { get; set; }

    public GetCurrentImageInfoResponse()
    {
    }

    public GetCurrentImageInfoResponse(IDataPipeReader reader) : base(reader)
    {
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        ResourceName = reader.ReadString(nameof(ResourceName));
        // This is read as a boolean, unlike the strings around it, so its key must stay paired
        // with the bool Write overload.
        HasImageSource = reader.ReadBoolean(nameof(HasImageSource));
        LocalResourceName = reader.ReadString(nameof(LocalResourceName));
        ImageSource = reader.ReadString(nameof(ImageSource));
        ResourceClassName = reader.ReadString(nameof(ResourceClassName));
    }

    /// <summary>
    /// Keep this order matched to ReadProperties: ResourceName, HasImageSource, LocalResourceName,
    /// ImageSource, ResourceClassName.
    /// </summary>
    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(ResourceName), ResourceName);
        writer.Write(nameof(HasImageSource), HasImageSource);
        writer.Write(nameof(LocalResourceName), LocalResourceName);
        writer.Write(nameof(ImageSource), ImageSource);
        writer.Write(nameof(ResourceClassName), ResourceClassName);
    }
}
