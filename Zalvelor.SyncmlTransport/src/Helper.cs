namespace Zalvelor.SyncmlTransport
{
    public static class Helper
    {
        public static int? TryParse(string par)
        {
            int? value = null;
            int x;
            bool Success = int.TryParse(par, out x);
            if (Success)
                value = x;

            return value;
        }
    }
}
