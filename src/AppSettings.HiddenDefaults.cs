/*
 * Holds user-editable options (credentials, a phone format, filter strings, a save-only-with-phone
 * switch and three min/max interval pairs) and sets their defaults in the constructor. The three
 * string defaults are not plain literals; each comes from calling Module1.SERT with a stored
 * string and an integer.
 */
namespace Obsalin
{
    public class AppSettings
    {
        public string PhoneFormat { get; set; }

        public string FilterPhoneInitial { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool IsSaveOnlyHasPhone

        {get;set;}

        /// <summary>
        /// Each Interval pair is a lower and upper bound. The constructor sets every Min to 1 and
        /// every Max to 5, so Min does not exceed Max by default, but nothing here checks that
        /// after the values are edited.
        /// </summary>
        public int IntervalListMin

        {get;set;}

        public int IntervalListMax

        {get;set;}

        public int IntervalNextPageMin

        {get;set;}

        public int IntervalNextPageMax

        {get;set;}

        public int IntervalDetailMin

        {get;set;}

        public int IntervalDetailMax

        {get;set;}

        public string FilterUrls
        {get;set;}

        public AppSettings()
        {
            // Credentials start as empty strings rather than null, so code reading them gets a
            // string before any are entered.
            Username = "";
            Password = "";
            var obj = "";
            PhoneFormat = Module1.SERT(obj, 1826506971);
            var o = "蜛蜘蜔";
            FilterPhoneInitial = Module1.SERT(o, 162432803);
            IsSaveOnlyHasPhone = false;
            IntervalListMin = 1;
            IntervalListMax = 5;
            IntervalNextPageMin = 1;
            IntervalNextPageMax = 5;
            IntervalDetailMin = 1;
            IntervalDetailMax = 5;
            var obj1 = "";
            FilterUrls = Module1.SERT(obj1, 1057646626);
        }
    }
}
