/*
 * Contract that turns an authorisation URL into a code string.
 */
namespace Zalvelor.Enablers.Gmail
{
    public interface IOAuth2CodeProvider
	{
		string GetCode(string authorisationUrl);
	}
}
