namespace Zalvelor.SyncmlTransport.VCard
{

    public class VCardPropertyParameter
    {
        private string parameterValue;
        /// <summary>
        /// Gets the value of vCard property parameter.
        /// </summary>
        public string ParameterValue
        {
            get { return parameterValue; }
            set { parameterValue = value; }
        }

        private string name;
        /// <summary>
        /// Gets the name of vCard property parameter.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
