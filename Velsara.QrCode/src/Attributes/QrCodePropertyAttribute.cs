/*
 * Carries per-property QR code metadata. QrCodeBase reads StringLength from it, by property name,
 * to truncate text values.
 */
using System;
using Velsara.QrCode.Constants;

namespace Velsara.QrCode.Attributes
{
    public class QrCodePropertyAttribute : Attribute
    {
        public string KeyName { get; set; }
        public bool IsRequired { get; set; }
        public int Order { get; set; }
        public int StringLength { get; set; }
        public QrCodeValidationType ValidationType { get; set; }
        public string KeyDescriptionResourceName { get; set; }
    }
}
