namespace EvriTra.Utilities.Extensions
{
    public static class DateTimeExtensions
    {
        public enum TimeEnum
        {
            Minutes,
            Hour,
            Days,
        }

        /// <summary>
        /// The time from one date to a later one, in the largest whole unit that fits: minutes
        /// under an hour, hours under a day, days from then on.
        /// </summary>
        public static void GetDiff(DateTime from, DateTime to, out int diff, out TimeEnum diffType)
        {
            var span = to - from;
            if (span.TotalHours < 1)
            {
                diff = (int)span.TotalMinutes;
                diffType = TimeEnum.Minutes;
            }
            else if (span.TotalDays < 1)
            {
                diff = (int)span.TotalHours;
                diffType = TimeEnum.Hour;
            }
            else
            {
                diff = (int)span.TotalDays;
                diffType = TimeEnum.Days;
            }
        }
    }
}
