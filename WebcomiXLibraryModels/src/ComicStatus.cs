namespace WebcomiXLibrary.Models
{

    /// <summary>
    /// Refresh states reported per comic; Failed is only set when a refresh throws.
    /// </summary>
    public enum ComicStatus
    {
        Updating, New, AllRead, Failed
    }
}
