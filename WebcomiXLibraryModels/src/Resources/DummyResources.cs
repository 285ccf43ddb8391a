namespace WebcomiXLibrary.Resources
{
    /// <summary>
    /// Marks the assembly that embeds the covers, Resources.Covers.JPEG.cover_{Id}.jpg, for
    /// ImageSource.FromResource.
    /// </summary>
    public class DummyResources
    {
    }
}
