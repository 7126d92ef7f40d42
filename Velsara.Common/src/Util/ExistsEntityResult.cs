/*
 * Wraps one existence flag, set once in the constructor; the private setter keeps it read-only
 * outside the class.
 */
namespace Velsara.Common.Util
{
    public class ExistsEntityResult
    {
        public ExistsEntityResult(bool exists)
        {
            Exists = exists;
        }

        public bool Exists { get; private set; }
    }
}
