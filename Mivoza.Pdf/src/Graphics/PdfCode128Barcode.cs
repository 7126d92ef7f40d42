/*
 * Encodes text as a Code 128 barcode that can move between sets A, B and C within one symbol.
 * GetDataToEncode picks a start set from the first two characters, then walks the data: it packs
 * digit pairs in C and emits set-change or shift keys when the coming characters fit another set.
 * It rebuilds symbolTable so that every character of the returned string is a key with its own
 * entry, copied from fresh set A, B and C instances. It also computes the weighted checksum,
 * stores that entry under a free key and records checkSumOffset. GetCheckSumSymbols calls
 * GetDataToEncode again and re-derives the same sum from the returned string, so both must add the
 * same values in the same order with weights 1, 2, 3 and so on.
 */
using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents Code 128 barcode.
    /// </summary>
    public class PdfCode128Barcode : Pdf1DBarcode
    {
        #region Fields

        /// <summary>
        /// True here and false in PdfCode128ABarcode. When true, the checksum key is rebuilt as sum
        /// + checkSumOffset, because keys in symbolTable may be moved up by multiples of 256.
        /// </summary>
        protected bool isMixedBarcode;
        /// <summary>
        /// Key chosen for the checksum entry minus the checksum value, set by each non-empty
        /// GetDataToEncode call. It is 0 when the value is itself a free key, and 256 when that key
        /// was already taken once.
        /// </summary>
        private int checkSumOffset;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128Barcode"/> class.
        /// </summary>
        public PdfCode128Barcode()
        {
            // Ten units of quiet zone on each side. Derived constructors reach this through
            // base().
            QuietZones.Left = 10d;
            QuietZones.Right = 10d;

            isMixedBarcode = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128Barcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode.</param>
        public PdfCode128Barcode(string data)
            : this()
        {
            Data = data;
        }

        #endregion

        #region Methods

        protected override void Initialize()
        {
            // No symbol entries are built here; GetDataToEncode fills symbolTable on each call.
            // This stop key matches the stop entry copied from set A.
            stopSymbol = '\xff';
            // Set A's list plus the 32 characters from '`' through 0x7F, for 133 in all.
            allowedSymbols = "\0\x01\x02\x03\x04\x05\x06\x07\x08\t\n\v\f\r\x0e\x0f\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19\x1a\x1b\x1c\x1d\x1e\x1f" + " !\"#$%&'()*+,-./0123456789:;<=>?" + "@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_" + "`abcdefghijklmnopqrstuvwxyz{|}~\x7f" + "\xf0\xf1\xf2\xf3\xf4";
            intercharacterGapSize = 0d;

            enableCheckSum = true;
            showCheckSum = false;
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            // When enableCheckSum is false, null is returned and no checksum symbol is produced.
            if (enableCheckSum)
            {
                // Calling GetDataToEncode also rebuilds symbolTable and startSymbol, and sets
                // checkSumOffset. The code below depends on those three.
                string dataToEncode = GetDataToEncode(data);

                //start symbol
                BarcodeSymbol codeItem = symbolTable[startSymbol];
                // This start value must equal the 103, 104 or 105 that GetDataToEncode starts its
                // own sum from for the same set, or the two sums differ.
                int sum = codeItem.Value;
                for (int i = 0; i < dataToEncode.Length; i++)
                {
                    // Keys moved by GetUniqueSymbol still find their own entry, so a repeated
                    // character adds its real value.
                    codeItem = symbolTable[dataToEncode[i]];
                    // Characters with no entry in symbolTable add nothing to the sum and do not
                    // change the weights that follow.
                    if (codeItem != null)
                        sum += codeItem.Value * (i + 1);
                }

                sum %= 103;

                char checkSum = '\0';
                // For data "A", GetDataToEncode takes set A and gets 136 mod 103 = 33. Key 33
                // ('!') is free, so it stores the checksum entry there with offset 0, and 33 + 0
                // here gives '!' back. Had key 33 been taken, the key would be 289 and the offset
                // 256.
                if (isMixedBarcode)
                    checkSum = (char)(((char)(sum + checkSumOffset)));
                else
                    checkSum = GetSymbolByValue(sum);

                return new char[] { checkSum };
            }
            else
                return null;
        }

        /// <summary>
        /// Builds the encoded string and fills symbolTable with one entry per output symbol.
        /// Repeated characters get distinct keys through GetUniqueSymbol, so each key maps to
        /// exactly one symbol pattern.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            // These instances are only read, for their start and stop keys, allowed lists and
            // symbol entries.
            PdfCode128ABarcode code128CodeSetA = new PdfCode128ABarcode();
            PdfCode128BBarcode code128CodeSetB = new PdfCode128BBarcode();
            PdfCode128CBarcode code128CodeSetC = new PdfCode128CBarcode();

            // Entries from the previous call are dropped, so GetUniqueSymbol only steps around
            // keys used by this data.
            symbolTable.Clear();

            BarcodeSymbol codeItem = null;
            int sum = 0;

            // Null or empty data gets the set A start and stop entries plus a '\0' entry, no
            // checksum entry, and checkSumOffset left as it was.
            if (string.IsNullOrEmpty(originalData))
            {
                startSymbol = code128CodeSetA.StartSymbol;
                symbolTable[startSymbol] = code128CodeSetA.SymbolTable[startSymbol];

                stopSymbol = code128CodeSetA.StopSymbol;
                symbolTable[stopSymbol] = code128CodeSetA.SymbolTable[stopSymbol];

                symbolTable['\0'] = code128CodeSetA.SymbolTable['\0'];
                return "";
            }

            // One character uses set A if A allows it, otherwise set B; C needs two digits. The
            // character is stored under its own key, since only the start and stop keys exist so
            // far.
            if (originalData.Length == 1)
            {
                if (code128CodeSetA.AllowedSymbols.IndexOf(originalData[0]) != -1)   //set A
                {
                    sum = 103;
                    startSymbol = code128CodeSetA.StartSymbol;
                    symbolTable[startSymbol] = code128CodeSetA.SymbolTable[startSymbol];

                    stopSymbol = code128CodeSetA.StopSymbol;
                    symbolTable[stopSymbol] = code128CodeSetA.SymbolTable[stopSymbol];

                    symbolTable[originalData[0]] = code128CodeSetA.SymbolTable[originalData[0]];
                    //sum
                    codeItem = code128CodeSetA.SymbolTable[originalData[0]];
                    sum += codeItem.Value;

                    sum %= 103;
                    char check = code128CodeSetA.GetSymbolByValue(sum);
                    // The checksum value 0 to 102 used as a key may equal the data character's
                    // code, in which case GetUniqueSymbol moves it up by 256.
                    char checkKey = GetUniqueSymbol((char)sum);
                    checkSumOffset = checkKey - sum;
                    symbolTable[checkKey] = code128CodeSetA.SymbolTable[check];

                    return originalData;
                }
                else //set B
                {
                    // Same steps as the set A branch, with the set B start and a seed of 104.
                    sum = 104;
                    startSymbol = code128CodeSetB.StartSymbol;
                    symbolTable[startSymbol] = code128CodeSetB.SymbolTable[startSymbol];

                    stopSymbol = code128CodeSetB.StopSymbol;
                    symbolTable[stopSymbol] = code128CodeSetB.SymbolTable[stopSymbol];

                    symbolTable[originalData[0]] = code128CodeSetB.SymbolTable[originalData[0]];
                    //sum
                    codeItem = code128CodeSetB.SymbolTable[originalData[0]];
                    sum += codeItem.Value;

                    sum %= 103;
                    char check = code128CodeSetB.GetSymbolByValue(sum);
                    char checkKey = GetUniqueSymbol((char)sum);
                    checkSumOffset = checkKey - sum;
                    symbolTable[checkKey] = code128CodeSetB.SymbolTable[check];

                    return originalData;
                }
            }

            // dataSetType names the set in effect, index is the next unread position in
            // originalData, and weight is the 1-based position the next appended key will have in
            // output.
            string dataSetType = "";
            int index = 0;
            System.Text.StringBuilder output = new System.Text.StringBuilder();

            int weight = 1;

            // Two leading digits start in C; otherwise B if B allows both first characters, then A
            // if A allows both, then B or A for the first character alone. B is tested before A,
            // so text both sets allow starts in B.
            if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
            {
                dataSetType = "C";
                sum = 105;
                startSymbol = code128CodeSetC.StartSymbol;
                symbolTable[startSymbol] = code128CodeSetC.SymbolTable[startSymbol];

                // Digit pair as a number from 0 to 99, also the key into set C's table. For
                // example, '4' and '2' give 42.
                char temp = (char)((originalData[0] - '0') * 10 + (originalData[1] - '0'));
                char image = GetUniqueSymbol(temp);

                symbolTable[image] = code128CodeSetC.SymbolTable[temp];

                output.Append(image);
                index += 2;
                //sum
                codeItem = code128CodeSetC.SymbolTable[temp];
                sum += codeItem.Value * weight;
                weight++;
            }
            else
            {
                if (code128CodeSetB.AllowedSymbols.IndexOf(originalData[0]) != -1
                    && code128CodeSetB.AllowedSymbols.IndexOf(originalData[1]) != -1)
                {
                    dataSetType = "B";
                    sum = 104;
                    startSymbol = code128CodeSetB.StartSymbol;
                    symbolTable[startSymbol] = code128CodeSetB.SymbolTable[startSymbol];

                    char image = GetUniqueSymbol(originalData[0]);
                    symbolTable[image] = code128CodeSetB.SymbolTable[originalData[0]];
                    output.Append(image);

                    image = GetUniqueSymbol(originalData[1]);
                    symbolTable[image] = code128CodeSetB.SymbolTable[originalData[1]];
                    output.Append(image);

                    index += 2;
                    //sum
                    codeItem = code128CodeSetB.SymbolTable[originalData[0]];
                    sum += codeItem.Value * weight;
                    weight++;
                    codeItem = code128CodeSetB.SymbolTable[originalData[1]];
                    sum += codeItem.Value * weight;
                    weight++;
                }
                else if (code128CodeSetA.AllowedSymbols.IndexOf(originalData[0]) != -1
                    && code128CodeSetA.AllowedSymbols.IndexOf(originalData[1]) != -1)
                {
                    dataSetType = "A";
                    sum = 103;
                    startSymbol = code128CodeSetA.StartSymbol;
                    symbolTable[startSymbol] = code128CodeSetA.SymbolTable[startSymbol];

                    char image = GetUniqueSymbol(originalData[0]);
                    symbolTable[image] = code128CodeSetA.SymbolTable[originalData[0]];
                    output.Append(image);
                    image = GetUniqueSymbol(originalData[1]);
                    symbolTable[image] = code128CodeSetA.SymbolTable[originalData[1]];
                    output.Append(image);

                    index += 2;
                    //sum
                    codeItem = code128CodeSetA.SymbolTable[originalData[0]];
                    sum += codeItem.Value * weight;
                    weight++;
                    codeItem = code128CodeSetA.SymbolTable[originalData[1]];
                    sum += codeItem.Value * weight;
                    weight++;
                }
                else if (code128CodeSetB.AllowedSymbols.IndexOf(originalData[0]) != -1)
                {
                    dataSetType = "B";
                    sum = 104;
                    startSymbol = code128CodeSetB.StartSymbol;
                    symbolTable[startSymbol] = code128CodeSetB.SymbolTable[startSymbol];

                    char image = GetUniqueSymbol(originalData[0]);
                    symbolTable[image] = code128CodeSetB.SymbolTable[originalData[0]];
                    output.Append(image);
                    index++;

                    //sum
                    codeItem = code128CodeSetB.SymbolTable[originalData[0]];
                    sum += codeItem.Value * weight;
                    weight++;
                }
                else
                {
                    dataSetType = "A";
                    sum = 103;
                    startSymbol = code128CodeSetA.StartSymbol;
                    symbolTable[startSymbol] = code128CodeSetA.SymbolTable[startSymbol];

                    char image = GetUniqueSymbol(originalData[0]);
                    symbolTable[image] = code128CodeSetA.SymbolTable[originalData[0]];
                    output.Append(image);
                    index++;

                    //sum
                    codeItem = code128CodeSetA.SymbolTable[originalData[0]];
                    sum += codeItem.Value * weight;
                    weight++;
                }
            }

            // Each pass handles the set named by dataSetType. A set change appends its key and
            // adds its value without consuming input, so a later pass re-reads the same character
            // under the new set.
            while (index < originalData.Length)
            {
                if (dataSetType == "A")
                {
                    // Length of the digit run starting at index. In "x12345" at index 1 it is 5.
                    // Only four or more digits switch to C, so runs of two or three stay in A or
                    // B.
                    int digitCount;
                    for (digitCount = 0; index + digitCount < originalData.Length; digitCount++)
                    {
                        if (!char.IsDigit(originalData[index + digitCount]))
                            break;
                    }

                    if (digitCount >= 4)
                    {
                        dataSetType = "C";
                        // The switch key is stored under its literal key rather than a
                        // GetUniqueSymbol key, so repeated switches write the same key.
                        output.Append('ü');
                        symbolTable['ü'] = code128CodeSetA.SymbolTable['ü'];
                        //sum
                        codeItem = code128CodeSetA.SymbolTable['ü'];
                        sum += codeItem.Value * weight;
                        weight++;
                        continue;
                    }

                    // Characters that A allows stay in A even when B also allows them. The run
                    // leaves A only at a character A's list lacks.
                    if (code128CodeSetA.AllowedSymbols.IndexOf(originalData[index]) != -1)
                    {
                        char temp = GetUniqueSymbol(originalData[index]);
                        output.Append(temp);
                        symbolTable[temp] = code128CodeSetA.SymbolTable[originalData[index]];
                        //sum
                        codeItem = code128CodeSetA.SymbolTable[originalData[index]];
                        sum += codeItem.Value * weight;
                        weight++;
                        index++;
                    }
                    else if (code128CodeSetB.AllowedSymbols.IndexOf(originalData[index]) != -1)
                    {
                        // A B-only character followed by another B character switches to B. A lone
                        // one is shifted instead, below.
                        if (index + 1 < originalData.Length
                            && code128CodeSetB.AllowedSymbols.IndexOf(originalData[index + 1]) != -1)
                        {
                            dataSetType = "B";
                            output.Append('û');
                            symbolTable['û'] = code128CodeSetA.SymbolTable['û'];
                            //sum
                            codeItem = code128CodeSetA.SymbolTable['û'];
                            sum += codeItem.Value * weight;
                            weight++;
                            continue;
                        }

                        // The shift adds two output keys and two weights: 'ô' from set A's table,
                        // then the character from set B's table, while dataSetType stays "A".
                        output.Append('ô');
                        symbolTable['ô'] = code128CodeSetA.SymbolTable['ô'];
                        char temp = GetUniqueSymbol(originalData[index]);
                        output.Append(temp);
                        symbolTable[temp] = code128CodeSetB.SymbolTable[originalData[index]];
                        //sum
                        codeItem = code128CodeSetA.SymbolTable['ô'];
                        sum += codeItem.Value * weight;
                        weight++;
                        codeItem = code128CodeSetB.SymbolTable[originalData[index]];
                        sum += codeItem.Value * weight;
                        weight++;
                        index++;
                    }
                }

                // Mirrors the A block with A and B swapped. The switch to A uses 'ú', and the
                // shift still uses 'ô', both read from set B's table.
                if (dataSetType == "B")
                {
                    int digitCount;
                    for (digitCount = 0; index + digitCount < originalData.Length; digitCount++)
                    {
                        if (!char.IsDigit(originalData[index + digitCount]))
                            break;
                    }

                    if (digitCount >= 4)
                    {
                        dataSetType = "C";
                        output.Append('ü');
                        symbolTable['ü'] = code128CodeSetB.SymbolTable['ü'];
                        //sum
                        codeItem = code128CodeSetB.SymbolTable['ü'];
                        sum += codeItem.Value * weight;
                        weight++;
                        continue;
                    }

                    if (code128CodeSetB.AllowedSymbols.IndexOf(originalData[index]) != -1)
                    {
                        char temp = GetUniqueSymbol(originalData[index]);
                        output.Append(temp);
                        symbolTable[temp] = code128CodeSetB.SymbolTable[originalData[index]];
                        //sum
                        codeItem = code128CodeSetB.SymbolTable[originalData[index]];
                        sum += codeItem.Value * weight;
                        weight++;
                        index++;
                    }
                    else if (code128CodeSetA.AllowedSymbols.IndexOf(originalData[index]) != -1)
                    {
                        if (index + 1 < originalData.Length
                            && code128CodeSetA.AllowedSymbols.IndexOf(originalData[index + 1]) != -1)
                        {
                            dataSetType = "A";
                            output.Append('ú');
                            symbolTable['ú'] = code128CodeSetB.SymbolTable['ú'];
                            //sum
                            codeItem = code128CodeSetB.SymbolTable['ú'];
                            sum += codeItem.Value * weight;
                            weight++;
                            continue;
                        }

                        output.Append('ô');
                        symbolTable['ô'] = code128CodeSetB.SymbolTable['ô'];
                        char temp = GetUniqueSymbol(originalData[index]);
                        output.Append(temp);
                        symbolTable[temp] = code128CodeSetA.SymbolTable[originalData[index]];
                        //sum
                        codeItem = code128CodeSetB.SymbolTable['ô'];
                        sum += codeItem.Value * weight;
                        weight++;
                        codeItem = code128CodeSetA.SymbolTable[originalData[index]];
                        sum += codeItem.Value * weight;
                        weight++;
                        index++;
                    }
                }

                if (dataSetType == "C")
                {
                    // A digit pair packs into one key as in the start step, so "34" gives 34. With
                    // one digit left over, like the last '5' of "12345", the branches below leave
                    // C.
                    if (index + 1 < originalData.Length
                        && char.IsDigit(originalData[index])
                        && char.IsDigit(originalData[index + 1]))
                    {
                        char temp = (char)((originalData[index] - '0') * 10 + (originalData[index + 1] - '0'));
                        char image = GetUniqueSymbol(temp);
                        symbolTable[image] = code128CodeSetC.SymbolTable[temp];
                        output.Append(image);
                        index += 2;
                        //sum
                        codeItem = code128CodeSetC.SymbolTable[temp];
                        sum += codeItem.Value * weight;
                        weight++;
                    }
                    else if (index + 1 < originalData.Length
                        && code128CodeSetB.AllowedSymbols.IndexOf(originalData[index]) != -1
                        && code128CodeSetB.AllowedSymbols.IndexOf(originalData[index + 1]) != -1)
                    {
                        dataSetType = "B";
                        output.Append('û');
                        symbolTable['û'] = code128CodeSetC.SymbolTable['û'];
                        //sum
                        codeItem = code128CodeSetC.SymbolTable['û'];
                        sum += codeItem.Value * weight;
                        weight++;
                    }
                    else if (index + 1 < originalData.Length
                        && code128CodeSetA.AllowedSymbols.IndexOf(originalData[index]) != -1
                        && code128CodeSetA.AllowedSymbols.IndexOf(originalData[index]) != -1)
                    {
                        dataSetType = "A";
                        output.Append('ú');
                        symbolTable['ú'] = code128CodeSetC.SymbolTable['ú'];
                        //sum
                        codeItem = code128CodeSetC.SymbolTable['ú'];
                        sum += codeItem.Value * weight;
                        weight++;
                    }
                    else if (code128CodeSetB.AllowedSymbols.IndexOf(originalData[index]) != -1)
                    {
                        dataSetType = "B";
                        output.Append('û');
                        symbolTable['û'] = code128CodeSetC.SymbolTable['û'];
                        //sum
                        codeItem = code128CodeSetC.SymbolTable['û'];
                        sum += codeItem.Value * weight;
                        weight++;
                    }
                    else
                    {
                        dataSetType = "A";
                        output.Append('ú');
                        symbolTable['ú'] = code128CodeSetC.SymbolTable['ú'];
                        //sum
                        codeItem = code128CodeSetC.SymbolTable['ú'];
                        sum += codeItem.Value * weight;
                        weight++;
                    }
                }
            }

            // The checksum entry comes from set A's table, stored under a free key. The offset
            // lets GetCheckSumSymbols rebuild that key from the value alone. For example, sum 65
            // with 'A' already used gives key 0x141 and offset 256.
            sum %= 103;
            char checkSum = code128CodeSetA.GetSymbolByValue(sum);
            char checkSum1 = GetUniqueSymbol((char)sum);
            checkSumOffset = checkSum1 - sum;

            symbolTable[checkSum1] = code128CodeSetA.SymbolTable[checkSum];

            // The stop entry comes from set A whatever set the data ended in.
            stopSymbol = code128CodeSetA.StopSymbol;
            symbolTable[stopSymbol] = code128CodeSetA.SymbolTable[stopSymbol];

            // The returned string holds keys, not the data: packed pairs, moved duplicates and
            // set-change or shift keys, one per symbol drawn between start and checksum.
            return output.ToString();
        }
        /// <summary>
        /// Returns a key not yet used in symbolTable by stepping up 256 at a time. Example: a
        /// second 'A' (0x41) becomes 0x141. The symbol drawn comes from the entry's value, not from
        /// the key.
        /// </summary>
        char GetUniqueSymbol(char symbol)
        {
            // Collisions come from repeated characters, from C pair values equal to an earlier key
            // such as 65 after an 'A', and from the checksum value.
            while (symbolTable.ContainsKey(symbol))
                symbol += (char)256;

            return symbol;
        }
        #endregion
    }
}
