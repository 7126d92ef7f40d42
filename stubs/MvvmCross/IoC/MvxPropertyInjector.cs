// Stands in for MvvmCross: named by the app's linker-preservation list, which only creates it.
namespace MvvmCross.IoC
{
    public class MvxPropertyInjector
    {
    }
}
