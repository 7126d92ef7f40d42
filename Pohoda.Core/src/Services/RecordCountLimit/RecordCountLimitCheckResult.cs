namespace Pohoda.Core.Services.RecordCountLimit
{
    /// <summary>
    /// POJO class for result of checking record count limit
    /// </summary>
    public class RecordCountLimitCheckResult
    {
        /// <summary>
        /// Creates instance of <see cref="RecordCountLimitCheckResult"/> with limit exceeded
        /// </summary>
        /// <returns>Instance of <see cref="RecordCountLimitCheckResult"/> with limit exceeded</returns>
        public static RecordCountLimitCheckResult LimitExceeded()
        {
            // Every call returns a new instance, and because IsLimitExceeded has a public setter a
            // result can still be changed after creation.
            return new RecordCountLimitCheckResult {IsLimitExceeded = true};
        }

        /// <summary>
        /// Creates instance of <see cref="RecordCountLimitCheckResult"/> with limit not reached
        /// </summary>
        /// <returns>Instance of <see cref="RecordCountLimitCheckResult"/> with limit not reached</returns>
        public static RecordCountLimitCheckResult LimitNotExceeded()
        {
            return new RecordCountLimitCheckResult {IsLimitExceeded = false};
        }
        
        /// <summary>
        /// True if given limit was reached, false otherwise
        /// </summary>
        public bool IsLimitExceeded { get; set; }

    }
}
