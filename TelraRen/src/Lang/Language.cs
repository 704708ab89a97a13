/*
 * Holds a language code with its display alias. ToString returns the alias, or an empty string
 * when the alias is null or empty, so list controls show only the alias.
 */
namespace TelraRen.Lang
{
    public class Language
    {
        public string Code { get; set; }
        public string Alias { get; set; }

        public Language() { }

        public Language(string code, string alias)
        {
            Code = code;
            Alias = alias;
        }

        public override string ToString()
        {
            if (Alias != null && !(Alias == string.Empty))
            {
                return Alias;
            }
            else
            {
                return "";
            }
        }
    }
}
