using Velsara.Terminals.Interfaces.Log;

namespace Velsara.Terminals.Models.Responses.Ecr
{
    /// <summary>
    /// A parsed ECR reply.
    /// </summary>
    internal interface IEcrTerminalResponse : ITerminalResponse, ILoggableResponse
    {
    }
}
