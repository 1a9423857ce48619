/*
 * Returns four project strings with private setters, so they get values only through the
 * four-argument constructor or through ReadProperties when the response is built from a pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

public class GetProjectPathsResponse : Response
{
    public string ProjectDir { get; private set; }
    public string FormResx { get; private set; }
    public string ResourcesResx { get; private set; }
    public string RootNamespace { get; private set; }

    /// <summary>
    /// Leaves all four properties null.
    /// </summary>
    public GetProjectPathsResponse()
    {
    }

    public GetProjectPathsResponse(IDataPipeReader reader) : base(reader)
    {
    }

    /// <summary>
    /// Sets all four values in one step, which is the only way outside this class to fill them.
    /// </summary>
    public GetProjectPathsResponse(string projectDir, string formResx, string resourcesResx, string rootNamespace)
    {
        ProjectDir = projectDir;
        FormResx = formResx;
        ResourcesResx = resourcesResx;
        RootNamespace = rootNamespace;
    }

    protected override void ReadProperties(IDataPipeReader reader)
    {
        ProjectDir = reader.ReadString(nameof(ProjectDir));
        FormResx = reader.ReadString(nameof(FormResx));
        ResourcesResx = reader.ReadString(nameof(ResourcesResx));
        RootNamespace = reader.ReadString(nameof(RootNamespace));
    }

    /// <summary>
    /// Writes in the same order ReadProperties reads: ProjectDir, FormResx, ResourcesResx,
    /// RootNamespace.
    /// </summary>
    protected override void WriteProperties(IDataPipeWriter writer)
    {
        writer.Write(nameof(ProjectDir), ProjectDir);
        writer.Write(nameof(FormResx), FormResx);
        writer.Write(nameof(ResourcesResx), ResourcesResx);
        writer.Write(nameof(RootNamespace), RootNamespace);
    }
}
