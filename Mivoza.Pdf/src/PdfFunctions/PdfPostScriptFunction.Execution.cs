/*
 * Runs the parsed instruction list of a PostScript calculator function against an operand stack.
 * Number instructions push their value. An operator instruction holds an index into operatorNames,
 * and that name is then looked up in a shared name-to-code table, filled on first use, to choose
 * the operation. Conditionals jump by index: the three instructions after if or ifelse hold the
 * start of the false branch, the start of the true branch and the index to resume at. Each branch
 * runs in a recursive call that ends at return, and an unknown operator name also ends the current
 * call.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.PdfFunctions
{
	public partial class PdfPostScriptFunction : PdfFunction
	{
		/// <summary>
		/// Executes from start until a return or the end of the list. Branch bodies reuse this
		/// method with their own start and the same stack, so whatever a branch leaves on the stack
		/// stays there for the caller.
		/// </summary>
		private void Execute(PdfPostScriptFunction.OperandStack stack, int start)
		{
			// Scratch values shared by all cases. For operators whose operand order matters,
			// operand2 is popped first and is the top of the stack, while operand1 is the value
			// beneath it.
			int integer1 = 0;
			int integer2 = 0;
			double operand1 = 0.0;
			double operand2 = 0.0;
			bool condition1 = true;
			bool condition2 = true;
			// Instructions whose kind is neither Number nor Operator match no case and are stepped
			// over.
			for (int i = start; i < this.instructions.Count; i++)
			{
				PdfPostScriptFunction.InstructionKind kind = this.instructions[i].Kind;
				switch (kind)
				{
				case PdfPostScriptFunction.InstructionKind.Number:
				{
					double value = this.instructions[i].Value;
					stack.PushNumber(value);
					continue;
				}
				case PdfPostScriptFunction.InstructionKind.Operator:
				{
					// The instruction value is cast to an index into operatorNames, and the name
					// is turned back into a code through the table below, so an operator reaches
					// its case only if the array order and the table's codes agree.
					string key = PdfPostScriptFunction.operatorNames[(int)this.instructions[i].Value];
					string text;
					if ((text = key) != null)
					{
						int opcode;
						// The table is built once, in a static field, on the first execution, and
						// every later call reuses it.
						if (PostScriptOperatorTables.operatorCodes == null)
						{
							PostScriptOperatorTables.operatorCodes = new Dictionary<string, int>(43)
							{
								{
									"abs",
									0
								},
								{
									"add",
									1
								},
								{
									"and",
									2
								},
								{
									"atan",
									3
								},
								{
									"bitshift",
									4
								},
								{
									"ceiling",
									5
								},
								{
									"copy",
									6
								},
								{
									"cos",
									7
								},
								{
									"cvi",
									8
								},
								{
									"cvr",
									9
								},
								{
									"div",
									10
								},
								{
									"dup",
									11
								},
								{
									"eq",
									12
								},
								{
									"exch",
									13
								},
								{
									"exp",
									14
								},
								{
									"false",
									15
								},
								{
									"floor",
									16
								},
								{
									"ge",
									17
								},
								{
									"gt",
									18
								},
								{
									"idiv",
									19
								},
								{
									"index",
									20
								},
								{
									"le",
									21
								},
								{
									"ln",
									22
								},
								{
									"log",
									23
								},
								{
									"lt",
									24
								},
								{
									"mod",
									25
								},
								{
									"mul",
									26
								},
								{
									"ne",
									27
								},
								{
									"neg",
									28
								},
								{
									"not",
									29
								},
								{
									"or",
									30
								},
								{
									"pop",
									31
								},
								{
									"roll",
									32
								},
								{
									"round",
									33
								},
								{
									"sin",
									34
								},
								{
									"sqrt",
									35
								},
								{
									"sub",
									36
								},
								{
									"true",
									37
								},
								{
									"truncate",
									38
								},
								{
									"xor",
									39
								},
								{
									"if",
									40
								},
								{
									"ifelse",
									41
								},
								{
									"return",
									42
								}
							};
						}
						// A name missing from the table skips the switch and reaches the return
						// after it, which ends this call.
						if (PostScriptOperatorTables.operatorCodes.TryGetValue(text, out opcode))
						{
							switch (opcode)
							{
							case 0:
								stack.PushNumber(Math.Abs(stack.PopNumber()));
								continue;
							case 1:
								operand1 = stack.PopNumber();
								operand2 = stack.PopNumber();
								stack.PushNumber(operand1 + operand2);
								continue;
							case 2:
								// and, or and xor pick the logical or the bitwise form from the
								// kind of the top item only. For example, 12 10 and pushes 8,
								// while true false and pushes false.
								if (stack.IsBooleanOnTop)
								{
									condition1 = stack.PopBoolean();
									condition2 = stack.PopBoolean();
									stack.PushBoolean(condition1 && condition2);
								}
								else
								{
									integer1 = (int)stack.PopNumber();
									integer2 = (int)stack.PopNumber();
									stack.PushNumber(integer1 & integer2);
								}
								continue;
							case 3:
								// atan takes the numerator below the denominator and gives degrees
								// in the range 0 to 360. For example, -1 0 atan gives Atan2(-1, 0)
								// = -90, which moves up to 270.
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								operand1 = Math.Atan2(operand1, operand2) * 180.0 / 3.1415926535897931;
								if (operand1 < 0.0)
								{
									operand1 += 360.0;
								}
								stack.PushNumber(operand1);
								continue;
							case 4:
								integer2 = (int)stack.PopNumber();
								integer1 = (int)stack.PopNumber();
								// A positive shift moves bits left and a negative one moves them
								// right logically through uint. So 1 3 bitshift gives 8, and -8 -1
								// bitshift gives 2147483644 rather than -4.
								if (integer2 > 0)
								{
									stack.PushNumber(integer1 << integer2);
								}
								else if (integer2 < 0)
								{
									stack.PushNumber((uint)integer1 >> -integer2);
								}
								else
								{
									stack.PushNumber(integer1);
								}
								continue;
							case 5:
								operand1 = stack.PopNumber();
								stack.PushNumber(Math.Ceiling(operand1));
								continue;
							case 6:
								stack.Copy();
								continue;
							case 7:
								operand1 = stack.PopNumber();
								// cos and sin take angles in degrees, so 90 sin gives 1.
								stack.PushNumber(Math.Cos(operand1 * 3.1415926535897931 / 180.0));
								continue;
							case 8:
								// cvi and truncate both cast to int, which drops the fraction
								// toward zero, so -2.7 becomes -2.
								stack.PushNumber((int)stack.PopNumber());
								continue;
							case 9:
								// cvr pushes the popped value back as a number, so a boolean turns
								// into 1 or 0 with the number kind.
								stack.PushNumber(stack.PopNumber());
								continue;
							case 10:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								// This is floating-point division, so a zero divisor gives
								// infinity or NaN rather than an exception.
								stack.PushNumber(operand1 / operand2);
								continue;
							case 11:
								stack.Duplicate();
								continue;
							case 12:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushBoolean(operand1 == operand2);
								continue;
							case 13:
								stack.Exchange();
								continue;
							case 14:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushNumber(Math.Pow(operand1, operand2));
								continue;
							case 15:
								stack.PushBoolean(false);
								continue;
							case 16:
								operand1 = stack.PopNumber();
								stack.PushNumber(Math.Floor(operand1));
								continue;
							case 17:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushBoolean(operand1 >= operand2);
								continue;
							case 18:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushBoolean(operand1 > operand2);
								continue;
							case 19:
								integer2 = (int)stack.PopNumber();
								integer1 = (int)stack.PopNumber();
								// idiv and mod use C# integer operators: the quotient truncates
								// toward zero and the remainder takes the dividend's sign. So -7 2
								// idiv gives -3 and -7 2 mod gives -1, and a zero divisor throws
								// DivideByZeroException.
								stack.PushNumber(integer1 / integer2);
								continue;
							case 20:
								// index, copy and roll leave their range checks to the stack,
								// which ignores counts that don't fit.
								stack.Index();
								continue;
							case 21:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushBoolean(operand1 <= operand2);
								continue;
							case 22:
								operand1 = stack.PopNumber();
								stack.PushNumber(Math.Log(operand1));
								continue;
							case 23:
								operand1 = stack.PopNumber();
								stack.PushNumber(Math.Log10(operand1));
								continue;
							case 24:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushBoolean(operand1 < operand2);
								continue;
							case 25:
								integer2 = (int)stack.PopNumber();
								integer1 = (int)stack.PopNumber();
								stack.PushNumber(integer1 % integer2);
								continue;
							case 26:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushNumber(operand1 * operand2);
								continue;
							case 27:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushBoolean(operand1 != operand2);
								continue;
							case 28:
								operand1 = stack.PopNumber();
								stack.PushNumber(-operand1);
								continue;
							case 29:
								// not flips a boolean, or else takes the bitwise complement of an
								// integer, so 5 not gives -6.
								if (stack.IsBooleanOnTop)
								{
									condition1 = stack.PopBoolean();
									stack.PushBoolean(!condition1);
								}
								else
								{
									integer1 = (int)stack.PopNumber();
									stack.PushNumber(~integer1);
								}
								continue;
							case 30:
								if (stack.IsBooleanOnTop)
								{
									condition1 = stack.PopBoolean();
									condition2 = stack.PopBoolean();
									stack.PushBoolean(condition1 || condition2);
								}
								else
								{
									integer1 = (int)stack.PopNumber();
									integer2 = (int)stack.PopNumber();
									stack.PushNumber(integer1 | integer2);
								}
								continue;
							case 31:
								// PopNumber removes the top item whatever its kind, so pop
								// discards booleans too.
								stack.PopNumber();
								continue;
							case 32:
								// The shift is popped first and the count below it, matching the
								// operand order of n j roll.
								integer2 = (int)stack.PopNumber();
								integer1 = (int)stack.PopNumber();
								stack.Roll(integer1, integer2);
								continue;
							case 33:
								operand1 = stack.PopNumber();
								// Math.Round rounds halves to even by default, so 2.5 round gives
								// 2 and 3.5 round gives 4.
								stack.PushNumber(Math.Round(operand1));
								continue;
							case 34:
								operand1 = stack.PopNumber();
								stack.PushNumber(Math.Sin(operand1 * 3.1415926535897931 / 180.0));
								continue;
							case 35:
								operand1 = stack.PopNumber();
								stack.PushNumber(Math.Sqrt(operand1));
								continue;
							case 36:
								operand2 = stack.PopNumber();
								operand1 = stack.PopNumber();
								stack.PushNumber(operand1 - operand2);
								continue;
							case 37:
								stack.PushBoolean(true);
								continue;
							case 38:
								operand1 = stack.PopNumber();
								stack.PushNumber((int)operand1);
								continue;
							case 39:
								if (stack.IsBooleanOnTop)
								{
									condition1 = stack.PopBoolean();
									condition2 = stack.PopBoolean();
									stack.PushBoolean(condition1 ^ condition2);
								}
								else
								{
									integer1 = (int)stack.PopNumber();
									integer2 = (int)stack.PopNumber();
									stack.PushNumber(integer1 ^ integer2);
								}
								continue;
							case 40:
								// if pops its condition. When the condition is true, the body
								// whose start is held two instructions ahead runs recursively, and
								// in both cases execution then resumes at the index held three
								// instructions ahead.
								condition1 = stack.PopBoolean();
								if (condition1)
								{
									this.Execute(stack, (int)this.instructions[i + 2].Value);
								}
								// Subtracting one offsets the loop's increment, so the next
								// instruction read is exactly the stored index.
								i = (int)this.instructions[i + 3].Value - 1;
								continue;
							case 41:
								condition1 = stack.PopBoolean();
								if (condition1)
								{
									this.Execute(stack, (int)this.instructions[i + 2].Value);
								}
								else
								{
									// For ifelse, a false condition runs the body whose start is
									// held one instruction ahead.
									this.Execute(stack, (int)this.instructions[i + 1].Value);
								}
								i = (int)this.instructions[i + 3].Value - 1;
								continue;
							case 42:
								// return ends only the current call. Control goes back to the if
								// or ifelse that started it, or the function ends if this is the
								// top level.
								return;
							}
						}
					}
					return;
				}
				}
			}
		}
	}
}
