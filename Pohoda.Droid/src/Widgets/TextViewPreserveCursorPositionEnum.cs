/*
 * Flags for when a text view keeps its cursor position: Default sets no flag, and
 * WhenAllTextReplaced covers replacing the whole text.
 */
using System;

namespace Pohoda.Droid.Widgets;

[Flags]
public enum TextViewPreserveCursorPositionEnum
{
    Default = 0,
    WhenAllTextReplaced = 1
}
