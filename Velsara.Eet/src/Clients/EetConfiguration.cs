/*
 * Holds the certificate alias and target environment for EetClient.Init. It also holds a display
 * name for the environment, resolved once in the constructor. Assigning Environment later does not
 * update EnvironmentName.
 */
using Velsara.Eet.Constants;
using Velsara.Eet.Resources;

namespace Velsara.Eet.Clients
{
    public class EetConfiguration
    {
        public string CertificateAlias { get; set; }

        public EetServiceEnvironment Environment { get; set; }

        public string EnvironmentName { get; set; }

        public EetConfiguration(string certificateAlias, EetServiceEnvironment environment)
        {
            this.CertificateAlias = certificateAlias;
            this.Environment = environment;
            this.EnvironmentName = GetNameOfEnvironment(this.Environment);
        }

        /// <summary>
        /// Any value other than Playground or Production gets the generic unknown-environment text
        /// instead of throwing.
        /// </summary>
        private string GetNameOfEnvironment(EetServiceEnvironment environment)
        {
            switch (environment)
            {
                case EetServiceEnvironment.Playground:
                    return Strings.PlaygroundEnvironment;

                case EetServiceEnvironment.Production:
                    return Strings.ProductionEnvironment;

                default:
                    return Strings.UnknownEnvironment;
            }
        }
    }
}
