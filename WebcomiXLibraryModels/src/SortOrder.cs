namespace WebcomiXLibrary.Models
{
    /// <summary>
    /// Sorting keys for comic lists; New presumably orders by unread status.
    /// </summary>
    public enum SortOrder
    {
        Name,Genre,Year,New
    }
}
