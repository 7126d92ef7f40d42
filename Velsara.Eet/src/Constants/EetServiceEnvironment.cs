/*
 * The two Eet environments a client can be configured for.
 */
namespace Velsara.Eet.Constants
{
    public enum EetServiceEnvironment
    {
        Playground,
        Production,
    }
}
