// Runs the support service stand-in (Server) on this machine until the process is stopped:
//   dotnet run --project stubs/ServiceBox [port] [messages folder]
using System;
using System.Threading;

using var service = ServiceBox.Server.Start(args.Length > 0 ? int.Parse(args[0]) : 5082, args.Length > 1 ? args[1] : null);
Console.WriteLine($"Support service (ServiceBox) stand-in at {service.Url}, keeping messages in {service.Folder}");
Console.WriteLine($"Point the program at it: SERVICEBOX_URL={service.Url}");
Thread.Sleep(Timeout.Infinite);
