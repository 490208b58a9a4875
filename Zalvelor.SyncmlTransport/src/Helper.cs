namespace Zalvelor.SyncmlTransport
{
    public static class Helper
    {
        public static int? TryParse(string text)
        {
            int? value = null;
            int parsed;
            bool Success = int.TryParse(text, out parsed);
            if (Success)
                value = parsed;

            return value;
        }
    }
}
