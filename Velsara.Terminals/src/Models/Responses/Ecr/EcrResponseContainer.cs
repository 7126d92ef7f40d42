/*
 * Container for ECR responses with a flag telling whether the transaction must be reversed.
 */
namespace Velsara.Terminals.Models.Responses.Ecr
{
	internal class EcrResponseContainer : ResponseContainerBase<EcrTerminalResponseBase>
	{
		public bool IsNeedReversalTransaction { get; set; }
	}
}
