/*
 * Addresses episodes by an integer placed between the template prefix and suffix and formatted
 * with Format. Stepping adds or subtracts one, and ordering compares the boxed current value
 * numerically. Text that does not parse becomes 0, which rebuilds to a different link and so is
 * skipped.
 */
using System;
using System.Threading.Tasks;

namespace WebcomiXLibrary.Models
{

    public class NumberComic : GenericComic
    {
        override protected async Task<Uri> SetCurrentEpisodeUri()
        {
            // Unboxing first ensures CurrentValue is a non-null int before CurrentUri is touched.
            int _ = (int)CurrentValue;
            CurrentUri = new Uri(EpisodeTemplate[0] + ObjectToString(CurrentValue) + EpisodeTemplate[1]);
            SetNewStatus();
            return CurrentUri;
        }
        public override object StringToObject(string data)
        {
            if (int.TryParse(data, out int result))
                return result;
            return 0;
        }

        public override string ObjectToString(object data)
        {
            // Format 000 turns 7 into 007; a null Format gives plain digits.
            return ((int)data).ToString(Format);
        }

        protected async override Task IncCurrentAsync()
        {
            CurrentValue = ((int)CurrentValue) + 1;
        }

        protected async override Task DecCurrentAsync()
        {
            CurrentValue = ((int)CurrentValue) - 1;
        }

        public override string PreferenceName()
        {

            return $"NUM-{Id}";
        }
        public override bool Before(object x)
        {
            return (int)CurrentValue < (int)x;
        }
        public override bool After(object x)
        {
            return (int)CurrentValue > (int)x;

        }

        public override bool AreEquals(object x)
        {
            return (int)CurrentValue == (int)x;
        }

    }
}
