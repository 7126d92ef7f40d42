/*
 * Turns the decoded program stream of a type 4 function into a flat list of instructions that
 * execution walks by index from zero. ParseProgram runs once, while the list is still null, and
 * hands one lexer and one shared 64-byte token buffer to ParseBlock. ParseBlock appends numbers
 * and known operators in stream order and recurses for each braced procedure. Every procedure ends
 * in a return operator. Each if or ifelse gets four reserved slots ahead of its blocks, which are
 * filled with the operator and jump targets once the keyword after the blocks is read.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.PdfFunctions
{
	public partial class PdfPostScriptFunction : PdfFunction
	{
		internal void ParseProgram()
		{
			// The null check means parsing happens once; a list that is already built is kept, so
			// a second call does not append duplicates.
			if (this.instructions == null)
			{
				this.instructions = new List<PdfPostScriptFunction.Instruction>();
				byte[] buffer = new byte[64];
				// The dictionary is cast to a stream so its decoded bytes can be lexed. The same
				// lexer goes through every recursive ParseBlock call, so nested blocks consume
				// tokens in stream order.
				ContentStreamLexer reader = new ContentStreamLexer((this.CosDictionary as PdfCosStream).DecodedStream);
				this.ParseBlock(reader, buffer);
			}
		}

		/// <summary>
		/// Reads tokens and appends instructions until end of input, a read error or an unsupported
		/// token. It returns true only when a closing brace ends the block; in every other case it
		/// returns false and leaves whatever was appended in place.
		/// </summary>
		private bool ParseBlock(ContentStreamLexer reader, byte[] buffer)
		{
			bool result = true;
			int length = 0;
			ContentTokenType token = ContentTokenType.Null;
			PdfPostScriptFunction.Instruction instruction = null;
			// start is the index of the four reserved slots for the current conditional;
			// firstBlock and secondBlock are where the first and second procedures begin, and
			// secondBlock stays -1 while there is none.
			int start = -1;
			int firstBlock = -1;
			int secondBlock = -1;
			while (result)
			{
				length = reader.ReadToken(buffer, out token);
				if (length < 0)
				{
					result = false;
					break;
				}
				switch (token)
				{
				case ContentTokenType.EndOfInput:
					result = false;
					break;
				case ContentTokenType.Integer:
				case ContentTokenType.Real:
				{
					double value = PdfValueConverter.ParseNumber(buffer, 0, length);
					instruction = new PdfPostScriptFunction.Instruction(PdfPostScriptFunction.InstructionKind.Number, value);
					this.instructions.Add(instruction);
					break;
				}
				case ContentTokenType.ProcedureStart:
					// The four placeholders sit ahead of code whose length is not yet known, and
					// they are patched below. For example, with three instructions already in the
					// list, start is 3 and the first block begins at 7.
					start = this.instructions.Count;
					this.instructions.Add(new PdfPostScriptFunction.Instruction());
					this.instructions.Add(new PdfPostScriptFunction.Instruction());
					this.instructions.Add(new PdfPostScriptFunction.Instruction());
					this.instructions.Add(new PdfPostScriptFunction.Instruction());
					firstBlock = this.instructions.Count;
					secondBlock = -1;
					result = this.ParseBlock(reader, buffer);
					if (result)
					{
						length = reader.ReadToken(buffer, out token);
						if (length < 0)
						{
							result = false;
							break;
						}
						// A second procedure directly after the first makes this an ifelse;
						// otherwise the token already read must be the keyword.
						if (token == ContentTokenType.ProcedureStart)
						{
							secondBlock = this.instructions.Count;
							result = this.ParseBlock(reader, buffer);
							if (!result)
							{
								break;
							}
							length = reader.ReadToken(buffer, out token);
							if (length < 0)
							{
								result = false;
								break;
							}
						}
						if (token != ContentTokenType.Operator)
						{
							result = false;
							break;
						}
						string text = PdfWinAnsiEncoding.Instance.Decode(buffer, 0, length);
						if (text == "if")
						{
							// if takes exactly one procedure, so a second one fails the parse.
							// Slot start+1 stays a default instruction. In the example above, a
							// block of two instructions plus its return fills 7 to 9, so start+3
							// jumps to 10.
							if (secondBlock >= 0)
							{
								result = false;
								break;
							}
							this.instructions[start].Kind = PdfPostScriptFunction.InstructionKind.Operator;
							this.instructions[start].Value = (double)Array.IndexOf<string>(PdfPostScriptFunction.operatorNames, "if");
							this.instructions[start + 2].Kind = PdfPostScriptFunction.InstructionKind.Jump;
							this.instructions[start + 2].Value = (double)firstBlock;
							this.instructions[start + 3].Kind = PdfPostScriptFunction.InstructionKind.Jump;
							this.instructions[start + 3].Value = (double)this.instructions.Count;
						}
						else if (text == "ifelse")
						{
							if (secondBlock < 0)
							{
								result = false;
								break;
							}
							// For ifelse, start+1 targets the second procedure, start+2 the first,
							// and start+3 the first index after both blocks.
							this.instructions[start].Kind = PdfPostScriptFunction.InstructionKind.Operator;
							this.instructions[start].Value = (double)Array.IndexOf<string>(PdfPostScriptFunction.operatorNames, "ifelse");
							this.instructions[start + 1].Kind = PdfPostScriptFunction.InstructionKind.Jump;
							this.instructions[start + 1].Value = (double)secondBlock;
							this.instructions[start + 2].Kind = PdfPostScriptFunction.InstructionKind.Jump;
							this.instructions[start + 2].Value = (double)firstBlock;
							this.instructions[start + 3].Kind = PdfPostScriptFunction.InstructionKind.Jump;
							this.instructions[start + 3].Value = (double)this.instructions.Count;
						}
						else
						{
							result = false;
						}
					}
					break;
				// The appended return ends execution of the block. Returning true hands control
				// back to the caller that reserved the slots.
				case ContentTokenType.ProcedureEnd:
					instruction = new PdfPostScriptFunction.Instruction();
					instruction.Kind = PdfPostScriptFunction.InstructionKind.Operator;
					instruction.Value = (double)Array.IndexOf<string>(PdfPostScriptFunction.operatorNames, "return");
					this.instructions.Add(instruction);
					return true;
				case ContentTokenType.Operator:
				{
					string name = PdfWinAnsiEncoding.Instance.Decode(buffer, 0, length);
					// Operators are stored as their index in operatorNames; a name that is not in
					// that table ends parsing with false.
					int index = Array.IndexOf<string>(PdfPostScriptFunction.operatorNames, name);
					if (index < 0)
					{
						result = false;
						break;
					}
					instruction = new PdfPostScriptFunction.Instruction(PdfPostScriptFunction.InstructionKind.Operator, (double)index);
					this.instructions.Add(instruction);
					break;
				}
				default:
					result = false;
					break;
				}
			}
			return result;
		}
	}
}
