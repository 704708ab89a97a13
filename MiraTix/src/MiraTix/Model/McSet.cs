using System;

namespace MiraTix
{
    public class McSet
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public DateTime Modified { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// The set lists show a set by its title.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }

    public static class McDefaultSets
    {
        public static readonly McSet Inbox = new McSet { Id = "__inbox__", Title = "Inbox" };
    }
}
