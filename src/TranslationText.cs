/*
 * Groups each label and button text under its own property, each starting from an English default.
 * The inherited Current is one shared instance built once with the parameterless constructor. A
 * text changed on that instance is therefore seen wherever it is read afterwards.
 */
namespace Obsalin
{
    /// <summary>The texts of the labels and buttons, read through Sunny.UI.BaseConfig&lt;TranslationText&gt;.Current.</summary>
    public class TranslationText : Sunny.UI.BaseConfig<TranslationText>
    {
        public string Options { get; set; } = "Options";
        public string Filters { get; set; } = "Filters";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads that have a phone";
        public string Interval { get; set; } = "Interval";
        public string GetList { get; set; } = "Get list";
        public string NextPage { get; set; } = "Next page";
        public string GetDetail { get; set; } = "Get detail";
        public string Seconds { get; set; } = "seconds";
        /// <summary>
        /// Each entry that reaches ScrapBrowser.InitFilterUrl is trimmed and blank entries are
        /// skipped, and a request that matches is answered with status 403.
        /// </summary>
        public string FilterBlockedUrls { get; set; } = "Blocked URLs, one per line (* matches any text)";
        public string ResetDefault { get; set; } = "Reset to default";
        public string PhoneInitial { get; set; } = "Phone initials, separated as the format shows";
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string Continue { get; set; } = "Continue";
        public string Category { get; set; } = "Category";
        public string LimitResults { get; set; } = "Limit results";
        public string SaveToList { get; set; } = "Save to list";
        public string AddList { get; set; } = "Add list";
        public string RefreshList { get; set; } = "Refresh";
        public string OtherOptions { get; set; } = "Other options";
        public string Actions { get; set; } = "Actions";
        public string ExportToExcel { get; set; } = "Export to Excel";
        /// <summary>
        /// Goes with the Waiting label, which the tests expect to be visible while a page loads and
        /// hidden once it has loaded.
        /// </summary>
        public string Loading { get; set; } = "Loading";
    }
}
