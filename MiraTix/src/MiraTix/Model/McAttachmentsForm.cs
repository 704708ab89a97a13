using System.Collections.Generic;

namespace MiraTix
{
    /// <summary>
    /// Where an attachment is uploaded to, and the form fields that go with it.
    /// </summary>
    public class McAttachmentsForm
    {
        private Dictionary<string, string> parameters = new Dictionary<string, string>();

        public string Action { get; set; }

        public Dictionary<string, string> Parameters
        {
            get { return parameters; }
        }

        public void AddParameter(string name, string value)
        {
            parameters[name] = value;
        }
    }
}
