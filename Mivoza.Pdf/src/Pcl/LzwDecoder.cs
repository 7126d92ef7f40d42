using System.IO;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Pcl
{
    #region --------------- LZW Decoding ------------------------

    internal class LzwDecoder
    {
        private LzwDecoderState state;
        private BitStreamReader bitReader; 
        
        private int codeLength;
        private int code;
        private int previousCode;
        
        private int nextCode;
        private int stringLength;

        internal LzwDecoder(Core.Cos.PdfCosDictionary decodeParameters)
            : this(decodeParameters, false)
        {
        }

        internal LzwDecoder(Core.Cos.PdfCosDictionary decodeParameters, bool chainedInput)
        {
            this.Initialize(decodeParameters, chainedInput);
        }

        #region ------------ Internal Methods ----------

        internal void Initialize(Core.Cos.PdfCosDictionary decodeParameters, bool chainedInput)
        {
            if (this.state == null)
            {
                this.state = new LzwDecoderState();
            }

            this.state.EndOfData = false;

            // EarlyChange defaults to 1 when no dictionary is given.
            this.state.EarlyChange = decodeParameters != null ? decodeParameters.GetIntValue("/EarlyChange", 1) : 1;

            // Codes 0-255 stand for their own byte, with length 1 and no prefix.
            for (int a = 0; a < 256; a++) 
            {
                this.state.Table[a].LastByte = (byte)a;
                this.state.Table[a].FirstByte = (byte)a;
                this.state.Table[a].Length = 1;
                this.state.Table[a].Prefix = -1;
            }

            for (int b = 256; b < this.state.Table.Length; b++) 
            {
                this.state.Table[b].LastByte = 0;
                this.state.Table[b].FirstByte = 0;
                this.state.Table[b].Length = 0;
                this.state.Table[b].Prefix = -1;
            }

            this.state.CodeLength = 9;
            this.state.Code = -1;
            // 256 (Clear Table) and 257 (End Of Information) are reserved, so the first free code
            // is 258.
            this.state.NextCode = 258;
            this.state.PreviousCode = -1;

            //used to read data from streams and convert them to bit streams
            if (chainedInput)
            {
                this.bitReader = new ChainedStreamBitReader();
            }
            else
            {
                this.bitReader = new BitStreamReader();
            }
        }

        internal void ClearEndOfData()
        {
            this.state.EndOfData = false;
        }

        internal void LoadStartState()
        {
            // Loads the starting state: 9-bit codes, no previous code, next free code 258.
            this.codeLength = this.state.CodeLength; 
            this.code = this.state.Code; 
            this.previousCode = this.state.PreviousCode; 
            this.nextCode = this.state.NextCode;
            this.stringLength = 0;
        }

        internal PdfBlockStream Decode(Stream input)
        {
            this.LoadStartState();

            PdfBlockStream outStream = new PdfBlockStream();
            this.Decode(input, outStream);

            // Rewound so the caller reads the decoded bytes from the start.
            outStream.Position = 0;
            return outStream;
        }

        /// <summary>
        /// Working state carries over between calls, so input can be fed in pieces; only the
        /// single-argument overload resets it first. Once the end flag is set, nothing more is
        /// decoded until ClearEndOfData clears it.
        /// </summary>
        internal void Decode(Stream input, System.IO.Stream output)
        {
            this.bitReader.SetStream(input);

            while (true) //while not end of File
            {
                if (this.state.EndOfData)
                {
                    return;
                }

                this.code = this.bitReader.ReadBits(this.codeLength); // read 1st codeWord from input stream
                if (this.code == -1) // if end of input stream
                    return;

                if ((input.Length == input.Position) && this.bitReader.NoMoreData)
                {
                    this.state.EndOfData = true;
                }

                if (this.code == 257) // if code = End Of Information
                {
                    this.state.EndOfData = true; //exit from loop
                    return;
                }

                if (this.code == 256) // if code = Clear Table
                    {
                        this.codeLength = 9; // reset code length
                        this.nextCode = 258; // clear string table
                        // -1 marks that there is no previous code, so the next code is written out
                        // without adding a table entry.
                        this.previousCode = -1;
                    }
                else //if ordinary code
                    {
                        // A code may be at most the next free slot, and right after a Clear only
                        // literal bytes are accepted. Anything else ends decoding.
                        if (this.code >= this.state.Table.Length
                            || this.code > this.nextCode
                            || (this.previousCode == -1 && this.code > 255))
                        {
                            return;
                        }

                        if (this.previousCode == -1) // if previous code = Clear Table
                        {
                            this.previousCode = this.code; // now this code is the previous 
                        }
                        else
                        {
                            // Stops rather than writing past the end of the table once every slot
                            // is used.
                            if (this.nextCode >= this.state.Table.Length)
                            {
                                return;
                            }
                            this.state.Table[this.nextCode].Prefix = this.previousCode; // add new code to string table
                            this.state.Table[this.nextCode].FirstByte = this.state.Table[this.previousCode].FirstByte;

                            this.state.Table[this.nextCode].Length = (ushort)(this.state.Table[this.previousCode].Length + 1);

                            if (this.code < this.nextCode)
                            {
                                // The new entry is the previous string plus the first byte of the
                                // current code's string.
                                this.state.Table[this.nextCode].LastByte = this.state.Table[this.code].FirstByte;
                            }
                            else if (this.code == this.nextCode)
                            {
                                // A code equal to the next free slot refers to the entry being
                                // built right now. Its last byte is its own first byte, which the
                                // line above copied from the previous string.
                                this.state.Table[this.nextCode].LastByte = this.state.Table[this.nextCode].FirstByte;
                            }

                            this.nextCode++;

                            // Width grows one code early when EarlyChange is 1. At 9 bits the
                            // limit is 512 - 1 - 1 = 510, so once the next free code reaches 511,
                            // reads become 10 bits. With EarlyChange 0 the switch waits until 512.
                            // Width never exceeds 12 bits.
                            if (this.nextCode > ((1 << this.codeLength) - this.state.EarlyChange - 1))
                            {
                                this.codeLength++; // increase code length if table full
                                if (this.codeLength > 12)
                                {
                                    this.codeLength = 12;
                                }
                            }

                            this.previousCode = this.code; //the previous code will be the prefix in the future
                        }

                        //write data to the output stream
                        if (this.code > 255) // if code points to a string
                        {
                            this.stringLength = this.state.Table[this.code].Length;

                            this.state.WrittenCount = 0;

                            //strings are stored in reverse order, so we count down
                            this.state.StringLength = this.stringLength;                  

                            int n = this.state.StringLength;
                            do //write it
                            {
                                // Entries store only their last byte and a prefix link, so the
                                // string is walked backwards and filled from the end of the buffer
                                // towards index 0.
                                this.state.StringBuffer[--n] = this.state.Table[this.code].LastByte;
                                // Literal entries have prefix -1, which ends the walk.
                                this.code = this.state.Table[this.code].Prefix; // if prefix == -1, output buffer, then end of loop
                                if (this.code < 0)
                                    break;
                            } while (n > 0);
                        }
                        else // not the string, use the code value
                        {
                            this.state.StringBuffer[0] = (byte)this.code;

                            this.state.WrittenCount = 0;
                            this.state.StringLength = 1;
                        }


                        while (this.state.WrittenCount < this.state.StringLength)//write the value of the code from the array(already in correct order)
                        {
                            output.WriteByte(this.state.StringBuffer[this.state.WrittenCount]);
                            this.state.WrittenCount++;
                        }
                    }
            }
        }

        #endregion
    }

    #endregion
}
