// Stand-in of the Google GData library's contact fields (gd:name, gd:organization, gd:phoneNumber): only what the program reads.
namespace Google.GData.Extensions
{
    public class Name
    {
        public string FullName { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Rel is the kind as a URI, e.g. http://schemas.google.com/g/2005#mobile.
    /// </summary>
    public class PhoneNumber
    {
        public string Rel { get; set; }
        public string Value { get; set; }
    }
}
