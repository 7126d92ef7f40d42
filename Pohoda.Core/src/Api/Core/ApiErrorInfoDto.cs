using System.Collections.Generic;
using Pohoda.Core.Services;

namespace Pohoda.Core.Api.Core
{
    /// <summary>
    /// Shape of the error body returned by the server.
    /// </summary>
    public class ApiErrorInfoDto
    {
        /// <summary>
        /// Nullable because an error body may arrive without a typed code.
        /// </summary>
        public ErrorCode? ExceptionType { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Validační logy pro request message.
        /// Key - Název podpole.
        /// Value - Logy validace tohoto podpole.
        /// </summary>
        public Dictionary<string, List<string>> ModelState { get; set; }
    }
}
