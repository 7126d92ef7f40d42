using Xunit;

namespace Enterprise.Tests.Core.DataAccess
{
    /// <summary>
    /// Tests that fill the one process-wide MvvmCross container run one after another.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class MvxContainerCollection
    {
        public const string Name = "Mvx container";
    }
}
