/*
 * Lets the scanning extensions register a concrete class as transient or singleton.
 */
using System;

namespace Velsara.DependencyInjection
{
    public interface IStwDependencyRegistrar
    {
        void AddTransient(Type implementationType);

        void AddSingleton(Type implementationType);
    }
}
