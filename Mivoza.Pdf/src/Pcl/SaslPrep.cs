/*
 * Validates and rewrites a password on one StringBuilder. Characters are stripped or mapped in
 * place, then the builder is rebuilt from the normalized string before the prohibited and
 * bidirectional checks run. Table entries are either single chars or arrays of one char or an
 * inclusive first-last pair, and the ContainsAny and RemoveAll overloads handle both shapes. Each
 * check compares single UTF-16 chars, and every failure throws ArgumentException instead of
 * returning a value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Mivoza.Pdf.Pcl
{
	internal class SaslPrep
	{
		public SaslPrep()
		{
		}
		/// <summary>
		/// Prepares a password by rejecting unassigned code points, removing some characters,
		/// mapping others to a space, passing the text through UnicodeNormalizer.NormalizeNfkc, and
		/// then checking prohibited characters and the bidirectional rule. A null password throws
		/// NullReferenceException.
		/// </summary>
		internal static string Prepare(string password)
		{
			if (password == null)
				throw new NullReferenceException();
			StringBuilder text = new StringBuilder(password);

			if (ContainsAny(text, SaslPrepTables.Unassigned))
				throw new ArgumentException("Password contains unassigned codepoints.");

			// Removal shifts later characters left, so the mapping loop below sees the shortened
			// text.
			RemoveAll(text, SaslPrepTables.MappedToNothing);
			int i;
			for (i = 0; i < text.Length; i++)
			{
				// Each character found in NonAsciiSpaces becomes a single space, so the length does
				// not change here.
				if (Array.IndexOf(SaslPrepTables.NonAsciiSpaces, text[i]) != -1)
				{
					text[i] = ' ';
				}
			}
			// The prohibited check must follow NormalizeNfkc, because that call can produce
			// characters that were not in the input.
			text = new StringBuilder(UnicodeNormalizer.NormalizeNfkc(text.ToString()));
			if (ContainsAny(text, SaslPrepTables.NonAsciiSpaces) || ContainsAny(text, SaslPrepTables.AsciiControls)
				|| ContainsAny(text, SaslPrepTables.NonAsciiControls) || ContainsAny(text, SaslPrepTables.PrivateUse)
				|| ContainsAny(text, SaslPrepTables.NonCharacters) || ContainsAny(text, SaslPrepTables.Surrogates)
				|| ContainsAny(text, SaslPrepTables.NotPlainText) || ContainsAny(text, SaslPrepTables.NotCanonical)
				|| ContainsAny(text, SaslPrepTables.DisplayProperties))
				throw new ArgumentException("Password contains prohibited characters.");
			// Both flags scan the normalized text. If hasRightToLeft is true, the text holds at
			// least one char, so the text[0] read below cannot go out of range.
			bool hasRightToLeft = ContainsAny(text, SaslPrepTables.RightToLeft);
			bool hasLeftToRight = ContainsAny(text, SaslPrepTables.LeftToRight);
			if (hasRightToLeft)
			{
				if (hasLeftToRight)
				{
					throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
				}
			}
			if (hasRightToLeft)
			{
				// A password with a RightToLeft char must start and end with one. For example, a
				// RightToLeft char that appears only in the middle throws.
				if (!ContainsAny(text[0], SaslPrepTables.RightToLeft) || !ContainsAny(text[text.Length - 1], SaslPrepTables.RightToLeft))
				{
					throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
				}
			}
			return text.ToString();

		}
		/// <summary>
		/// Returns true at the first char of text that equals any listed char. An empty list or
		/// empty text gives false.
		/// </summary>
		private static bool ContainsAny(StringBuilder text, char[] characters)
		{
			for (int i = 0; i < characters.Length; i++)
			{
				char character = characters[i];
				for (int j = 0; j < text.Length; j++)
				{
					if (character == text[j])
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// An entry of length 1 matches one char, and an entry {a, z} matches any char from a to z
		/// inclusive. Entries of any other length are skipped.
		/// </summary>
		private static bool ContainsAny(StringBuilder text, char[][] ranges)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				char[] range = ranges[i];
				if (1 == range.Length)
				{
					char single = range[0];
					for (int j = 0; j < text.Length; j++)
					{
						if (single == text[j])
							return true;
					}
				}
				else
					if (2 == range.Length)
					{
						char first = range[0];
						char last = range[1];
						for (int j = 0; j < text.Length; j++)
						{
							if (first <= text[j] && last >= text[j])
								return true;
						}
					}
			}
			return false;
		}
		/// <summary>
		/// Uses the same entry rules as the overload above but tests one char. Prepare uses it for
		/// the first and last chars.
		/// </summary>
		private static bool ContainsAny(char character, char[][] ranges)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				char[] range = ranges[i];
				if (1 == range.Length)
				{
					if (character == range[0])
						return true;
				}
				else
					if (2 == range.Length)
					{
						char first = range[0];
						char last = range[1];
						if (first <= character && last >= character)
							return true;
					}
			}
			return false;
		}
		/// <summary>
		/// Removes every occurrence of each listed char. position advances only when nothing was
		/// removed, because Remove shifts the next char into the same index. For example, "aab"
		/// with 'a' is cut at index 0 twice and leaves "b".
		/// </summary>
		private static void RemoveAll(StringBuilder text, char[] characters)
		{
			for (int i = 0; i < characters.Length; i++)
			{
				char character = characters[i];
				int position = 0;
				while (position < text.Length)
				{
					if (character == text[position])
					{
						text.Remove(position, 1);
					}
					else
					{
						position++;
					}
				}
			}
		}
		/// <summary>
		/// Range version of the removal above, using the same entry rules as the range ContainsAny.
		/// </summary>
		private static void RemoveAll(StringBuilder text, char[][] ranges)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				char[] range = ranges[i];
				if (1 == range.Length)
				{
					char single = range[0];
					int position = 0;
					while (position < text.Length)
					{
						if (single == text[position])
						{
							text.Remove(position, 1);
						}
						else
						{
							position++;
						}
					}
				}
				else
					if (2 == range.Length)
					{
						char first = range[0];
						char last = range[1];
						int position = 0;
						while (position < text.Length)
						{
							if (first <= text[position] && last >= text[position])
							{
								text.Remove(position, 1);
							}
							else
							{
								position++;
							}
						}
					}
			}
		}
		/// <summary>
		/// Replaces each occurrence of characters[i] with replacements[i], or deletes it when that
		/// replacement is null. This indexes replacements by i, so replacements needs at least as
		/// many entries as characters.
		/// </summary>
		private static void ReplaceAll(StringBuilder text, char[] characters, string[] replacements)
		{
			for (int i = 0; i < characters.Length; i++)
			{
				char character = characters[i];
				int position = 0;
				while (position < text.Length)
				{
					if (character == text[position])
					{
						text.Remove(position, 1);
						if (replacements[i] != null)
						{
							text.Insert(position, replacements[i]);
							// Moves position onto the last inserted char. For example, inserting
							// "xy" at 3 sets position to 4, the index of 'y', which the next pass
							// checks.
							position += replacements[i].Length - 1;
						}
					}
					else
					{
						position++;
					}
				}
			}
		}
	}
}
