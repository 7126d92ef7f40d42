/*
 * Boolean result whose Info holds a message. Success sets Value to true and leaves Info null;
 * Error sets Value to false and stores the given message.
 */
namespace Velsara.Common.Util
{
    public class BoolWithMessageOperationResult : BoolOperationResult<string>
    {
        public static BoolWithMessageOperationResult Success()
        {
            return new BoolWithMessageOperationResult()
            {
                Value = true,
            };
        }

        public static BoolWithMessageOperationResult Error(string message)
        {
            return new BoolWithMessageOperationResult()
            {
                Value = false,
                Info = message,
            };
        }
    }
}
