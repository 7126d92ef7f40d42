/*
 * Defines the instruction records and the typed operand stack that the PostScript calculator runs
 * on. An Instruction pairs a kind with a double value: a literal for numbers, an operatorNames
 * index for operators, or an instruction index where execution reads it as a branch target.
 * OperandStack keeps two parallel lists, the values and one kind byte per item (1 for numbers, 0
 * for booleans), plus a count equal to their length. Every push and pop updates all three
 * together. Underflow never throws: pops on an empty stack give 0 or false, and the other
 * operations do nothing when their arguments don't fit.
 */
using System;
using System.Collections.Generic;

namespace Mivoza.Pdf.PdfFunctions
{
	public partial class PdfPostScriptFunction : PdfFunction
	{
		private class Instruction
		{
			internal Instruction()
			{
			}

			internal Instruction(PdfPostScriptFunction.InstructionKind kind, double value)
			{
				this.kind = kind;
				this.value = value;
			}

			internal PdfPostScriptFunction.InstructionKind Kind
			{
				get
				{
					return this.kind;
				}
				set
				{
					this.kind = value;
				}
			}

			internal double Value
			{
				get
				{
					return this.value;
				}
				set
				{
					this.value = value;
				}
			}

			/// <summary>
			/// Gives text such as "Number:2", built from the kind and the value.
			/// </summary>
			public virtual string Describe()
			{
				return string.Format("{0}:{1}", this.kind, this.value);
			}

			private PdfPostScriptFunction.InstructionKind kind;

			private double value;
		}

		private enum InstructionKind
		{
			None,
			Number,
			Operator,
			Jump
		}

		private class OperandStack
		{
			private List<double> values;

			private List<byte> kinds;

			private int count;

			internal OperandStack()
			{
				this.values = new List<double>();
				this.kinds = new List<byte>();
				this.count = 0;
			}

			internal void PushNumber(double value)
			{
				this.values.Add(value);
				this.kinds.Add(1);
				this.count++;
			}

			internal void PushBoolean(bool value)
			{
				// Booleans are stored as 1 or 0 in the shared values list, and only the kind byte
				// tells them apart from numbers.
				this.values.Add((double)(value ? 1 : 0));
				this.kinds.Add(0);
				this.count++;
			}

			internal double PopNumber()
			{
				// An empty stack gives 0.0 instead of throwing.
				if (this.count <= 0)
				{
					return 0.0;
				}
				double result = this.values[this.count - 1];
				this.values.RemoveAt(this.count - 1);
				this.kinds.RemoveAt(this.count - 1);
				this.count--;
				return result;
			}

			internal void Duplicate()
			{
				if (this.count <= 0)
				{
					return;
				}
				this.values.Add(this.values[this.count - 1]);
				this.kinds.Add(this.kinds[this.count - 1]);
				this.count++;
			}

			internal void Exchange()
			{
				if (this.count <= 1)
				{
					return;
				}
				double top = this.values[this.count - 1];
				double below = this.values[this.count - 2];
				this.values[this.count - 1] = below;
				this.values[this.count - 2] = top;
				byte topKind = this.kinds[this.count - 1];
				byte belowKind = this.kinds[this.count - 2];
				this.kinds[this.count - 1] = belowKind;
				this.kinds[this.count - 2] = topKind;
			}

			internal void Index()
			{
				// n index copies the item n places below the top, counted after n itself is
				// popped. So 0 index works like dup, and on a b c, 2 index pushes a.
				int index = (int)this.PopNumber();
				if (index < 0 || index >= this.count)
				{
					return;
				}
				this.values.Add(this.values[this.count - index - 1]);
				this.kinds.Add(this.kinds[this.count - index - 1]);
				this.count++;
			}

			internal void Copy()
			{
				// n copy duplicates the top n items in order, so a b 2 copy leaves a b a b. A
				// count outside 1 to the stack size does nothing.
				int copyCount = (int)this.PopNumber();
				if (copyCount <= 0 || copyCount > this.count)
				{
					return;
				}
				int index = this.values.Count - copyCount;
				for (int i = 0; i < copyCount; i++)
				{
					this.values.Add(this.values[index + i]);
					this.kinds.Add(this.kinds[index + i]);
					this.count++;
				}
			}

			internal bool PopBoolean()
			{
				if (this.count <= 0)
				{
					return false;
				}
				double result = this.values[this.count - 1];
				this.values.RemoveAt(this.count - 1);
				this.kinds.RemoveAt(this.count - 1);
				this.count--;
				// Any positive value reads as true, so a number popped as a condition is true only
				// when it is above zero.
				return result > 0.0;
			}

			internal bool IsBooleanOnTop
			{
				get
				{
					return this.count > 0 && this.kinds[this.count - 1] == 0;
				}
			}

			internal void Roll(int rollCount, int shift)
			{
				if (rollCount <= 0)
				{
					return;
				}
				// A count larger than the stack is clamped to the whole stack.
				if (rollCount > this.count)
				{
					rollCount = this.count;
				}
				if (rollCount == 0)
				{
					return;
				}
				// The shift is reduced modulo the count and made non-negative, so -1 on 3 items
				// becomes 2 upward rotations. On a b c, 3 1 roll gives c a b and 3 -1 roll gives b
				// c a.
				shift %= rollCount;
				if (shift < 0)
				{
					shift += rollCount;
				}
				for (int i = 0; i < shift; i++)
				{
					// Each pass moves the top item to the bottom of the rolled range and shifts
					// the rest up by one place.
					double top = this.values[this.count - 1];
					byte topKind = this.kinds[this.count - 1];
					for (int j = this.count - 1; j > this.count - rollCount; j--)
					{
						this.values[j] = this.values[j - 1];
						this.kinds[j] = this.kinds[j - 1];
					}
					this.values[this.count - rollCount] = top;
					this.kinds[this.count - rollCount] = topKind;
				}
			}
		}
	}
}
