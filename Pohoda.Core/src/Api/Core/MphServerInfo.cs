namespace Pohoda.Core.Api.Core
{
    /// <summary>
    /// Class represents a host including api.
    /// </summary>
    public class MphServerInfo
    {
        /// <summary>
        /// Gets or sets value created for storing server url.
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// Gets or sets value created for storing api path.
        /// </summary>
        public string ApiPath { get; set; }

        public string GetApiUrl()
        {
            return ServerUrl + ApiPath;
        }
    }
}
