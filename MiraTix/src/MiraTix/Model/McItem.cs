using System;

namespace MiraTix
{
    public class McItemData
    {
        public McItemData(string title, string source, string body)
        {
            Title = title;
            Source = source;
            Body = body;
        }

        public string Title { get; set; }
        public string Source { get; set; }
        public string Body { get; set; }
    }

    public class McItem
    {
        public McItem()
        {
            // A new item starts with the private permission until a caller assigns another one.
            Permission = McItemPermission.Default;
        }

        public string Id { get; set; }
        public int Version { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public McItemData Data { get; set; }
        /// <summary>
        /// Holds the ids read from item/sets/child/id. It is an empty array when the item is in no
        /// set.
        /// </summary>
        public string[] SetIds { get; set; }
        public McItemPermission Permission { get; set; }
    }

    public class McItemDescription
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public DateTime Modified { get; set; }
    }
}
