// Stand-in for a card payment terminal that speaks the B-protocol over TCP, a device (KB Yomani,
// CS GPE Ingenico). It listens on 127.0.0.1 and answers the frames that Velsara.Terminals sends:
//   STX <36-char header> (FS <field id> <field data>)* ETX
// The header is 'B', a message number, "01", the terminal id (8), yyMMddHHmmss, a flag (4), the
// data length in hex (4) and a CRC (4). Field T carries the transaction type: 00 purchase,
// 10 reversal, 80 application info. A purchase or reversal is acknowledged by a header-only frame
// (message '0'), then answered by a result frame (message '2') with the response code (R), the
// amount (B), an approval code (F), a masked card number (P) and a sequence id (i); the client's
// confirmation frame is then read. Application info is answered at once.
// Rule: an amount up to ApprovalLimit (10 000.00 by default) is approved (code 000); a larger
// amount is declined with code 051 and no approval code. Each frame received and answered is
// written to Log when one is set (the program's console).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PaymentTerminal
{
    public sealed class BProtocolTerminal : IDisposable
    {
        public const string ApprovedResponseCode = "000";
        public const string DeclinedResponseCode = "051";

        private const byte Stx = 0x02;
        private const byte Etx = 0x03;
        private const byte Fs = 0x1C;
        private const int HeaderLength = 36;
        private const int DelayBeforeResult = 300;

        private readonly TcpListener listener;
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private int sequenceNumber;

        public BProtocolTerminal(int port = 0, string terminalId = "TERM0001", decimal approvalLimit = 10000m)
        {
            TerminalId = terminalId.PadRight(8).Substring(0, 8);
            ApprovalLimit = approvalLimit;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public int Port { get; }

        public string TerminalId { get; }

        public decimal ApprovalLimit { get; }

        /// <summary>Where each frame received and answered is written, with its fields (none: not written).</summary>
        public Action<string> Log { get; set; }

        /// <summary>
        /// Transaction types of the requests received so far, confirmations included (as "").
        /// </summary>
        public List<string> ReceivedTransactionTypes { get; } = new List<string>();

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
                    client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception) when (stop.IsCancellationRequested)
                {
                    return;
                }

                _ = Task.Run(() => Serve(client));
            }
        }

        private async Task Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    byte[] frame;
                    while ((frame = ReadFrame(stream)) != null)
                    {
                        await Answer(stream, frame).ConfigureAwait(false);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] ReadFrame(Stream stream)
        {
            var bytes = new List<byte>();
            int value;
            while ((value = stream.ReadByte()) != -1)
            {
                if (bytes.Count == 0 && value != Stx)
                {
                    continue;
                }

                bytes.Add((byte)value);
                if (value == Etx)
                {
                    return bytes.ToArray();
                }
            }

            return null;
        }

        private async Task Answer(Stream stream, byte[] frame)
        {
            var fields = ParseFields(frame);
            fields.TryGetValue('T', out var transactionType);
            Log?.Invoke(Describe("received", fields));
            lock (ReceivedTransactionTypes)
            {
                ReceivedTransactionTypes.Add(transactionType ?? string.Empty);
            }

            switch (transactionType)
            {
                case "80":
                    Write(stream, '2', ("T", "80"), ("R", ApprovedResponseCode));
                    break;
                case "00":
                case "10":
                    Write(stream, '0');
                    await Task.Delay(DelayBeforeResult).ConfigureAwait(false);
                    WriteResult(stream, transactionType, fields);
                    break;
            }
        }

        private void WriteResult(Stream stream, string transactionType, Dictionary<char, string> fields)
        {
            fields.TryGetValue('B', out var amountText);
            long.TryParse(amountText, NumberStyles.None, CultureInfo.InvariantCulture, out var hundredths);
            var isApproved = hundredths <= ApprovalLimit * 100;
            var sequence = Interlocked.Increment(ref sequenceNumber);

            var result = new List<(string, string)>
            {
                ("T", transactionType),
                ("R", isApproved ? ApprovedResponseCode : DeclinedResponseCode),
                ("B", amountText ?? "0")
            };
            if (isApproved)
            {
                result.Add(("F", (100000 + sequence).ToString(CultureInfo.InvariantCulture).Substring(1)));
                result.Add(("P", "************" + (1000 + sequence % 9000).ToString(CultureInfo.InvariantCulture)));
                result.Add(("i", "001001" + sequence.ToString("000", CultureInfo.InvariantCulture)));
            }

            Write(stream, '2', result.ToArray());
        }

        private static Dictionary<char, string> ParseFields(byte[] frame)
        {
            var fields = new Dictionary<char, string>();
            if (frame.Length < HeaderLength + 2)
            {
                return fields;
            }

            var data = Encoding.ASCII.GetString(frame, 1 + HeaderLength, frame.Length - HeaderLength - 2);
            foreach (var field in data.Split((char)Fs).Where(f => f.Length > 0))
            {
                fields[field[0]] = field.Substring(1);
            }

            return fields;
        }

        private void Write(Stream stream, char messageNumber, params (string Id, string Data)[] fields)
        {
            var data = string.Concat(fields.Select(f => (char)Fs + f.Id + f.Data));
            var header = "B" + messageNumber + "01" + TerminalId + DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture)
                         + "0000" + data.Length.ToString("X4", CultureInfo.InvariantCulture) + "A5A5";
            var bytes = new List<byte> { Stx };
            bytes.AddRange(Encoding.ASCII.GetBytes(header + data));
            bytes.Add(Etx);
            stream.Write(bytes.ToArray(), 0, bytes.Count);
            stream.Flush();
            Log?.Invoke(Describe("answered", fields.ToDictionary(f => f.Id[0], f => f.Data)));
        }

        /// <summary>A frame received or answered: its kind and result in words, and its fields.</summary>
        private static string Describe(string direction, Dictionary<char, string> fields)
        {
            fields.TryGetValue('T', out var type);
            fields.TryGetValue('R', out var code);
            var kind = type == null ? (direction == "received" ? "confirmation" : "acknowledgement")
                : type == "00" ? "purchase" : type == "10" ? "reversal" : type == "80" ? "application info" : "transaction " + type;
            var result = code == null || type == "80" ? "" : code == ApprovedResponseCode ? ", approved" : ", declined";
            return $"{direction}: {kind}{result}" + (fields.Count == 0 ? "" : $" ({string.Join(", ", fields.Select(f => $"{f.Key}={f.Value}"))})");
        }
    }
}
