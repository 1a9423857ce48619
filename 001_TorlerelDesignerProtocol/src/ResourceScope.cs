namespace Torlerel.Designer.Protocol
{
    /// <summary>
    /// Tells whether an image resource belongs to the project or is local.
    /// </summary>
    public enum ResourceScope 
    {
        Project,
        Local
    }
}
