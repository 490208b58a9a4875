// Stand-in of the Google GData contacts library (not served): only the members the program calls.
namespace Google.GData.Contacts
{
    public class ContactEntry
    {
    }
}
