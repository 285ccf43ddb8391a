/*
 * Event data reporting a comic's status, latest episode value, id and name.
 */
using System;

namespace WebcomiXLibrary.Models
{
    public class ComicStatusArgs : EventArgs
    {
        public ComicStatus Status { get; set; }

        public object Latest { get; set; }

        public int ComicId { get; set; }

        public string Name { get; set; }

    }
}
