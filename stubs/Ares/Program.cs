// Runs the business register stand-in (Server) on this machine until the process is stopped:
//   dotnet run --project stubs/Ares [port] [data file]
using System;
using System.Threading;

using var register = Ares.Server.Start(args.Length > 0 ? int.Parse(args[0]) : 5081, args.Length > 1 ? args[1] : null);
Console.WriteLine($"Business register (ARES) stand-in at {register.Url}");
Console.WriteLine($"Point the program at it: ARES_URL={register.Url}");
Thread.Sleep(Timeout.Infinite);
