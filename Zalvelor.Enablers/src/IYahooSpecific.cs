/*
 * Contract that loads Yahoo contacts for a username and password and returns them as one string.
 */
namespace Zalvelor.Enablers
{
    public interface IYahooSpecific
    {
        string LoadContacts(string username, string password);                
    }
}
