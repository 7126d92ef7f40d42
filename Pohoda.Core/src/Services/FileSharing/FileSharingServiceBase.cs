/*
 * Base for platform file sharing. ShareFile dispatches a request by its share type to the view,
 * export or send-by-email implementation.
 */
using Pohoda.Core.Util;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.FileSharing
{
	[IocRegisterIncludingInterfacesAsSingleton]
	public abstract class FileSharingServiceBase : IFileSharingService
	{
		public abstract Task ViewFile(FileShareInfo info);

		public abstract Task ExportFile(FileShareInfo info);

		public abstract Task SendFileByEmail(FileShareInfo info);

		public Task ShareFile(FileShareInfo info)
		{
			switch (info.FileShareType)
			{
				case FileShareTypeEnum.View:
					return ViewFile(info);
				case FileShareTypeEnum.Export:
					return ExportFile(info);
				case FileShareTypeEnum.SendByEmail:
					return SendFileByEmail(info);
				default:
					// Any share type other than the three handled cases throws an
					// ArgumentException.
					throw new ArgumentException("Unknown share action type");
			}
		}
	}
}
