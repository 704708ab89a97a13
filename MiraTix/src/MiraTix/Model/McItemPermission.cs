namespace MiraTix
{
    /// <summary>
    /// Equal by Id, so a choice made among one list of permissions is found again in a freshly
    /// loaded one.
    /// </summary>
    public class McItemPermission
    {
        public static readonly McItemPermission Default = new McItemPermission("private", "Private");

        public McItemPermission(string id, string title)
        {
            Id = id;
            Title = title;
        }

        public string Id { get; private set; }
        public string Title { get; private set; }

        public override bool Equals(object obj)
        {
            McItemPermission other = obj as McItemPermission;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
