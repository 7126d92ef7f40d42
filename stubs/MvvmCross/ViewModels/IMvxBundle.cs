// Stands in for MvvmCross: string key/value state handed to and saved from view models.
using System.Collections.Generic;

namespace MvvmCross.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }

        void Write(object toStore);
    }
}
