namespace WebcomiXLibrary.Models
{
    /// <summary>
    /// Sorting keys for comic lists; New puts newly added comics apart from the others.
    /// </summary>
    public enum SortOrder
    {
        Name,Genre,Year,New
    }
}
