/*
 * Holds three pre-encoded byte runs for one printed line (left text, filler and right text) and
 * joins them in that order. Callers size the filler themselves; nothing here measures widths or
 * adds a line feed.
 */
using System.Collections.Generic;

namespace Velsara.Print.Models
{
      public class LineWithLeftAndRightText
      {
            public IEnumerable<byte> LeftTextInBytes { get; set; }

            public IEnumerable<byte> BlankSpaceSizeBetweenTextsInBytes { get; set; }

            public IEnumerable<byte> RightTextInBytes { get; set; }

            public LineWithLeftAndRightText(IEnumerable<byte> leftTextInBytes, IEnumerable<byte> blankSpaceSizeBetweenTextsInBytes, IEnumerable<byte> rightTextInBytes)
            {
                  this.LeftTextInBytes = leftTextInBytes;
                  this.BlankSpaceSizeBetweenTextsInBytes = blankSpaceSizeBetweenTextsInBytes;
                  this.RightTextInBytes = rightTextInBytes;
            }

            public IEnumerable<byte> GetData()
            {
                  // The sequences are enumerated only here, on each call, into a new list; a null
                  // part makes AddRange throw ArgumentNullException.
                  List<byte> data = new List<byte>();

                  data.AddRange(this.LeftTextInBytes);
                  data.AddRange(this.BlankSpaceSizeBetweenTextsInBytes);
                  data.AddRange(this.RightTextInBytes);

                  return data;
            }
      }
}
