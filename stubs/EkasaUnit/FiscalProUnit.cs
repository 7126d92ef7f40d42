// Stand-in for the eKasa fiscal unit, a device (FiscalPro printer with its eKasa module).
// It listens on 127.0.0.1 and answers the frames that Velsara.eKasa sends:
//   in:  01 01 lenHi lenLo <command text> LRC      out: lenHi lenLo <reply> LRC
// (LRC = XOR of the text bytes). A reply is either one return-code byte or the data that the
// command classes parse: FRINFO and FRSTAT lines split by '\n', FTEKASASTATE and FTEKASAGETOKPF
// values split by '\'. It keeps the open document, checks its total against its items and, on
// FTCLOSE, issues the receipt id (UID, 34 characters) and OKP (44 characters) for the document id
// set by FTUID. Its card terminal accepts a card payment (FTCARDSTART) unless told to decline,
// and reports it by payment id (FTCARDINFO). Out of paper, it refuses every print (documents, the
// X and Z reports, copies) with its paper-out code. Each command received and each reply is written
// to Log when one is set (the program's console).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EkasaUnit
{
    public sealed class FiscalProUnit : IDisposable
    {
        // Return codes, as the client's FiscalProReturnCode numbers them.
        public const byte PaperOut = 1;
        public const byte FunctionCannotBePerformed = 3;
        public const byte CommunicationError = 4;
        public const byte Ok = 6;
        public const byte NeedToDoZReport = 7;
        public const byte CommandIsForbidden = 12;
        public const byte ItemsTotalPriceNotEqualDocumentTotalPrice = 15;
        public const byte CardPaymentAccepted = 17;
        public const byte CardPaymentDenied = 18;
        public const byte UnblockFailed = 25;
        // The client reads this code on FTEKASAGETOKPF as "no receipt for that id".
        public const byte NoReceipt = 28;

        private static readonly string[] CommandNames =
        {
            "FRINFO", "FRSTAT", "FTEKASASTATE", "FTEKASAGETOKPF", "FTUID", "FTOPEN", "FSIMPNR",
            "FITEMA", "FITEMH", "FITEMT", "FITEMQ", "FITEMC", "FITEMP", "FITEMU", "FITEMO", "FITEMV",
            "FIDISA", "FIDIST", "FIDISV", "FTOTA", "FPAYR", "FPAYI", "FPAYD", "FPAYA", "FPAYB",
            "FPAYC", "FPAYE", "FTFOOTER", "FTEXT", "FTCLOSE", "FTSIGNAL", "FZREP", "FXREPF",
            "FDCOPY", "FXEKASAUNBLOCK", "FSPRNSERVICE", "FTCARDSTART", "FTCARDINFO"
        };

        private readonly TcpListener listener;
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private readonly object sync = new object();
        private readonly Encoding encoding;
        private readonly Dictionary<Guid, (string Uid, string Okp)> receipts = new Dictionary<Guid, (string Uid, string Okp)>();
        private readonly List<string> commands = new List<string>();
        private readonly Dictionary<Guid, (bool Accepted, decimal Amount)> cardPayments = new Dictionary<Guid, (bool Accepted, decimal Amount)>();

        private Guid documentId;
        private bool isOpen;
        private bool isInPayment;
        private int itemCount;
        private decimal itemsTotal;
        private decimal paid;
        private int receiptCounter;

        public FiscalProUnit(int port = 0)
        {
            // Same text encoding as the client: code page 1250 where registered, else the default.
            var cp1250 = Encoding.GetEncodings().FirstOrDefault(x => x.CodePage == 1250);
            encoding = cp1250 != null ? Encoding.GetEncoding(cp1250.Name) : Encoding.Default;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            _ = AcceptLoop();
        }

        public string Address => IPAddress.Loopback.ToString();

        public int Port { get; }

        public bool IsPaperOut { get; set; }

        public bool IsZReportNeeded { get; set; }

        /// <summary>
        /// The eKasa module is blocked by a bad document until FXEKASAUNBLOCK.
        /// </summary>
        public bool IsBlockedByDocument { get; set; }

        /// <summary>
        /// The card terminal declines every card.
        /// </summary>
        public bool DeclinesCards { get; set; }

        /// <summary>
        /// Every command text received, in order.
        /// </summary>
        public IReadOnlyList<string> Commands { get { lock (sync) return commands.ToList(); } }

        /// <summary>Where each command received and each reply is written (none: not written).</summary>
        public Action<string> Log { get; set; }

        /// <summary>
        /// Receipts issued so far by document id: (UID, OKP).
        /// </summary>
        public IReadOnlyDictionary<Guid, (string Uid, string Okp)> Receipts
        {
            get { lock (sync) return new Dictionary<Guid, (string Uid, string Okp)>(receipts); }
        }

        public void Dispose()
        {
            stop.Cancel();
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync(stop.Token);
                }
                catch (Exception)
                {
                    return;
                }

                _ = Serve(client);
            }
        }

        private async Task Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var header = new byte[4];
                    while (await ReadExactly(stream, header))
                    {
                        var data = new byte[header[2] * 256 + header[3] + 1];
                        if (!await ReadExactly(stream, data))
                        {
                            return;
                        }

                        var text = data.Take(data.Length - 1).ToArray();
                        var reply = header[0] == 0x01 && header[1] == 0x01 && Lrc(text) == data[data.Length - 1]
                            ? Answer(encoding.GetString(text))
                            : new[] { CommunicationError };
                        var frame = new List<byte> { (byte)(reply.Length / 256), (byte)(reply.Length % 256) };
                        frame.AddRange(reply);
                        frame.Add(Lrc(reply));
                        await stream.WriteAsync(frame.ToArray(), 0, frame.Count, stop.Token);
                    }
                }
                catch (Exception)
                {
                    // The client closed the connection.
                }
            }
        }

        private async Task<bool> ReadExactly(NetworkStream stream, byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var count = await stream.ReadAsync(buffer, read, buffer.Length - read, stop.Token);
                if (count <= 0)
                {
                    return false;
                }

                read += count;
            }

            return true;
        }

        private static byte Lrc(byte[] data)
        {
            byte lrc = 0;
            foreach (var b in data)
            {
                lrc ^= b;
            }

            return lrc;
        }

        private byte[] Answer(string commandText)
        {
            lock (sync)
            {
                commands.Add(commandText);
                Log?.Invoke("received: " + commandText);
                var name = CommandNames.Where(commandText.StartsWith).OrderByDescending(x => x.Length).FirstOrDefault();
                var reply = name == null ? CommandIsForbidden : Execute(name, commandText.Substring(name.Length));
                Log?.Invoke("answered: " + (reply is string text ? text.Replace("\n", " | ") : ReturnCodeName((byte)reply)));
                return reply is string data ? encoding.GetBytes(data) : new[] { (byte)reply };
            }
        }

        /// <summary>
        /// Returns the data text of a data reply, or the return code.
        /// </summary>
        private object Execute(string name, string parameter)
        {
            switch (name)
            {
                case "FRINFO":
                    // Serial number, five payment names, five VAT rates (the Slovak rates: basic, reduced,
                    // second reduced), fiscalization on (1), application version, payment application active.
                    return string.Join("\n", "STANDIN0001", "Cash", "Card", "Voucher", "Other", "Returned",
                        "23.00", "19.00", "5.00", "0.00", "0.00", "1", "1.0", "1");
                case "FRSTAT":
                    var status = isOpen ? (isInPayment ? 2 : 1) : 0;
                    return string.Join("\n", status, Flag(IsZReportNeeded), "0", Flag(IsPaperOut), "", "0");
                case "FTEKASASTATE":
                    // Module ok, certificate valid for a year, not portable, nothing offline.
                    return string.Join("\\", IsBlockedByDocument ? "6" : "0", "365", DateTime.Today.AddDays(365).ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                        "SK0000000000", "", "0", "1000");
                case "FTEKASAGETOKPF":
                    return Guid.TryParse(parameter, out var id) && receipts.TryGetValue(id, out var receipt)
                        ? receipt.Okp + "\\" + receipt.Uid
                        : (object)NoReceipt;
                case "FXEKASAUNBLOCK":
                    if (!IsBlockedByDocument)
                    {
                        return UnblockFailed;
                    }

                    IsBlockedByDocument = false;
                    return Ok;
                case "FTCARDSTART":
                    cardPayments[documentId] = (!DeclinesCards, Amount(parameter));
                    return DeclinesCards ? CardPaymentDenied : CardPaymentAccepted;
                case "FTCARDINFO":
                    // A payment id the terminal has not seen has nothing to report.
                    if (!Guid.TryParse(parameter, out var paymentId) || !cardPayments.TryGetValue(paymentId, out var payment))
                    {
                        return Ok;
                    }

                    // Type, id, accepted, ten terminal fields, the message, then the printed lines.
                    return string.Join("\n", new[] { "fa_purchase", paymentId.ToString("N"), Flag(payment.Accepted) }
                        .Concat(Enumerable.Repeat(string.Empty, 10))
                        .Concat(new[] { payment.Accepted ? "Accepted" : "Declined", "VS: " + paymentId.ToString("N").Substring(0, 10),
                            FormattableString.Invariant($"AMOUNT: {payment.Amount:0.00}") }));
                case "FTUID":
                    if (!Guid.TryParse(parameter, out documentId))
                    {
                        return FunctionCannotBePerformed;
                    }

                    return Ok;
            }

            if (IsPaperOut)
            {
                return PaperOut;
            }

            switch (name)
            {
                case "FZREP":
                    IsZReportNeeded = false;
                    return Ok;
                case "FDCOPY":
                    return receipts.Count == 0 ? FunctionCannotBePerformed : Ok;
            }

            if (IsZReportNeeded && name == "FTOPEN")
            {
                return NeedToDoZReport;
            }

            if (name == "FTOPEN")
            {
                if (isOpen)
                {
                    return FunctionCannotBePerformed;
                }

                isOpen = true;
                isInPayment = false;
                itemCount = 0;
                itemsTotal = 0;
                paid = 0;
                return Ok;
            }

            // Every other command belongs to an open document, except the printer-only ones.
            if (!isOpen)
            {
                return name.StartsWith("FI") || name.StartsWith("FPAY") || name == "FTOTA" || name == "FTCLOSE"
                    ? FunctionCannotBePerformed
                    : Ok;
            }

            switch (name)
            {
                case "FITEMA":
                    itemCount++;
                    itemsTotal += Amount(parameter);
                    return Ok;
                case "FIDISA":
                    itemsTotal -= Amount(parameter);
                    return Ok;
                case "FTOTA":
                    // Sale documents must total their items; cash movements carry no items.
                    return itemCount > 0 && Amount(parameter) != itemsTotal ? ItemsTotalPriceNotEqualDocumentTotalPrice : Ok;
                case "FPAYA":
                    isInPayment = true;
                    paid += Amount(parameter);
                    return Ok;
                case "FTCLOSE":
                    receiptCounter++;
                    receipts[documentId] = (NewUid(), NewOkp(documentId, itemsTotal, paid, receiptCounter));
                    isOpen = false;
                    isInPayment = false;
                    return Ok;
                default:
                    return Ok;
            }
        }

        /// <summary>The name of a return code, as the constants above spell it.</summary>
        private static string ReturnCodeName(byte code) =>
            typeof(FiscalProUnit).GetFields().FirstOrDefault(f => f.IsLiteral && (byte)f.GetValue(null) == code)?.Name ?? code.ToString(CultureInfo.InvariantCulture);

        private static string Flag(bool value) => value ? "1" : "0";

        private static decimal Amount(string parameter) =>
            decimal.Parse(parameter, NumberStyles.Number, CultureInfo.InvariantCulture);

        private static string NewUid() => "O-" + Guid.NewGuid().ToString("N").ToUpperInvariant();

        /// <summary>
        /// 40 hex digits of a hash over the receipt's data, in five groups of eight.
        /// </summary>
        private static string NewOkp(Guid id, decimal total, decimal received, int counter)
        {
            var hash = SHA1.HashData(Encoding.UTF8.GetBytes(FormattableString.Invariant($"{id}|{total}|{received}|{counter}")));
            var hex = Convert.ToHexString(hash);
            return string.Join("-", Enumerable.Range(0, 5).Select(i => hex.Substring(i * 8, 8)));
        }
    }
}
