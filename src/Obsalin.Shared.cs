using System;

namespace Obsalin.Shared
{
    /// <summary>A business read from a detail page.</summary>
    public class Lead
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Url { get; set; }
    }

    /// <summary>A detail page found on a listing page, to be read once.</summary>
    public class LeadTarget
    {
        public string Url { get; set; }
        public bool IsDone { get; set; }
    }

    public class Log
    {
        public DateTime Date { get; set; }
        public string Message { get; set; }
    }
}
