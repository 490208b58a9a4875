/*
 * Turns text into a nullable int, and any text int.TryParse rejects, such as null or overflowing
 * digits, becomes null.
 */
namespace Zalvelor.SyncmlTransport
{
    public static class Helper
    {
        public static int? TryParse(string text)
        {
            int? value = null;
            int parsed;
            if (int.TryParse(text, out parsed))
                value = parsed;

            return value;
        }
    }
}
