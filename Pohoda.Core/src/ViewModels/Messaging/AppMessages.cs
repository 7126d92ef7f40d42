/*
 * Groups the messenger message types that view models publish and subscribe to. Each type derives
 * from MvxMessage and carries its sender plus a small payload: a property name and flags, printer
 * info with a USB event, a text, or nothing at all.
 */
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using Velsara.Print.Models;

namespace Pohoda.Core.ViewModels.Messaging
{
	public class AppMessages
	{
		public AppMessages()
		{

		}


		public class CompanyChanged : MvxMessage
		{
			public CompanyChanged(object sender) : base(sender)
			{
			}
		}

		public class SessionChanged : MvxMessage
		{
			public SessionChanged(object sender, string propertyName) : base(sender)
			{
				Property = propertyName;
			}

			public string Property { get; private set; }
		}

		public class SyncManagerPropertyChanged : MvxMessage
		{
			public SyncManagerPropertyChanged(object sender, string propertyName, bool isHandled = false) : base(sender)
			{
				Property = propertyName;
				IsHandled = isHandled;
			}

			public string Property { get; private set; }
			/// <summary>
			/// Unlike Property, this flag is settable after construction, so it can be changed once
			/// the message exists.
			/// </summary>
			public bool IsHandled { get; set; }
		}

		public class InitOldCompany : MvxMessage
		{
			public InitOldCompany(object sender, string message) : base(sender)
			{
				Message = message;
			}

			public string Message { get; private set; }
		}

		public class UsbChanged : MvxMessage
		{
			public UsbChanged(object sender, PrinterInfo printerInfo, UsbPrinterEventEnum usbPrinterEventEnum) : base(sender)
			{
				PrinterInfo = printerInfo;
				UsbPrinterEventEnum = usbPrinterEventEnum;
				// Every USB message starts with CanSaveIntoDB true; the constructor takes no
				// parameter for it.
				CanSaveIntoDB = true;
			}


			public PrinterInfo PrinterInfo { get; private set; }
			public UsbPrinterEventEnum UsbPrinterEventEnum { get; private set; }
			public bool CanSaveIntoDB { get; set; }			
		}


		public class ParentDataChanged : MvxMessage
		{
			public ParentDataChanged(object sender, string propertyName, bool fromLoading = false) : base(sender)
			{
				Property = propertyName;
				FromLoading = fromLoading;
			}

			public string Property { get; private set; }
			/// <summary>
			/// False unless the constructor is told the change comes from loading; it can also be
			/// set afterwards.
			/// </summary>
			public bool FromLoading { get; set; }
		}

		/// <summary>
		/// Carries no payload; only the sender tells a receiver where the change came from.
		/// </summary>
		public class ParentDataObjectChanged : MvxMessage
		{
			public ParentDataObjectChanged(object sender) : base(sender)
			{
			}
		}
	}
}
