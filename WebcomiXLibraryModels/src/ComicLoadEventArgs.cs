/*
 * Event arguments that carry a success flag, a completed count and an error message.
 */
using System;

namespace WebcomiXLibrary.Models
{
    public class ComicLoadEventArgs: EventArgs
    {

        public bool Succeeded { get; set; }
        public int NumberDone { get; set; }
        public string ErrorMessage { get; set; }
    }
}
