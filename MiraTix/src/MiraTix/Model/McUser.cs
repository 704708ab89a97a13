namespace MiraTix
{
    public class McUser
    {
        /// <summary>
        /// Filled from the first id, username and email elements of the user reply.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
