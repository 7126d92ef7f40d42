/*
 * Base for singleton PDF font providers that put fonts into a PDF context dictionary. It gives
 * subclasses the Arial font file names and access to the file service.
 */
using System.Collections.Generic;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Util;
using MvvmCross;
using MvvmCross.IoC;

namespace Pohoda.Core.Print.Pdf
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class PdfFontProviderBase : IPdfFontProvider
    {
        protected const string ArialFontFileName = "arial.ttf";
        protected const string ArialBoldFileName = "arialBold.ttf";
        protected const string ArialNarrowFileName = "arialNarrow.ttf";

        /// <summary>
        /// The file service is resolved from the IoC container on every access instead of being
        /// stored.
        /// </summary>
        protected IFileService FileService => Mvx.IoCProvider.Resolve<IFileService>();
        
        public abstract void AddFontsToPdfContext(Dictionary<string, object> context);
    }
}
