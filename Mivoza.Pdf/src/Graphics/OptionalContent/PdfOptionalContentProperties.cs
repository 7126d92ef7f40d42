using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    // Represents the PDF optional content properties
    /// <summary>
    /// Represents the PDF optional content properties.
    /// </summary>
    public class PdfOptionalContentProperties
    {
        private PdfCosDictionary propertiesDictionary;            //root optional content properties dictionary
        private PdfOptionalContentGroupList groups; //optional content group list part (OCGs)
        private PdfOptionalContentGroupList onGroups;       //default visible optional content groups list part (ON)
        private PdfOptionalContentGroupList offGroups;       //default hidden optional content groups list part (OFF)
        private PdfOptionalContentGroupList lockedGroups;      //optional content groups which state can not be changed by the user
        private PdfOptionalContentDisplayTree displayTree;               //optional content display tree part (Order)

        /// <summary>
        /// Optional content properties class constructor.
        /// </summary>
        public PdfOptionalContentProperties()
        {
            // A new document gets an OCGs array and a default configuration D with empty ON, OFF
            // and Locked arrays, each owned by the matching group list.
            propertiesDictionary = new PdfCosDictionaryContainer();
            
            groups = new PdfOptionalContentGroupList();
            propertiesDictionary[PdfNames.OCGs] = groups.CosOCGArray;

            PdfCosDictionary defaultConfig = new PdfCosDictionary();
            defaultConfig[PdfNames.Name] = new PdfCosString("MIVOZA.PDF:OptionalContent"); //MIVOZA.PDF prefix is required for compatibility with Adobe Acrobat Reader X. It shows different name for the same layer if this prefix is not specified.

            onGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.ON] = onGroups.CosOCGArray;

            offGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.OFF] = offGroups.CosOCGArray;

            lockedGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.Locked] = lockedGroups.CosOCGArray;

            // D is attached after all of its arrays are set up, so the stored dictionary already
            // holds them.
            propertiesDictionary[PdfNames.D] = defaultConfig;

            // This tree is not tied to any Order entry in the dictionary.
            displayTree = new PdfOptionalContentDisplayTree();
        }

        /// <summary>
        /// Wraps an existing properties dictionary, repairing it in place: a missing D, ON, OFF,
        /// Locked or Order entry is created and stored back, so the dictionary always has all of
        /// them afterwards.
        /// </summary>
        internal PdfOptionalContentProperties(PdfCosDictionary propertiesDictionary)
        {
            this.propertiesDictionary = propertiesDictionary;

            groups = new PdfOptionalContentGroupList(propertiesDictionary);

            // The default configuration is required; if it is missing or not a dictionary, an
            // empty one takes its place so the lookups below never see null.
            PdfCosDictionary defaultConfig = propertiesDictionary[PdfNames.D] as PdfCosDictionary;
            if(defaultConfig == null)
            {
                defaultConfig = new PdfCosDictionary(); //invalid document (default optional content properties dictionary has to be present)
                propertiesDictionary[PdfNames.D] = defaultConfig;
            }

            // Set only when the document had no ON array; every group is then treated as on by
            // default.
            bool hasON = false;
            PdfCosArray onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
            if (onArray == null)
            {
                onArray = new PdfCosArray();
                defaultConfig[PdfNames.ON] = onArray;
                hasON = true;
            }
            onGroups = new PdfOptionalContentGroupList();
            onGroups.CosOCGArray = onArray;

            PdfCosArray offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
            if (offArray == null)
            {
                offArray = new PdfCosArray();
                defaultConfig[PdfNames.OFF] = offArray;
            }
            offGroups = new PdfOptionalContentGroupList();
            offGroups.CosOCGArray = offArray;

            PdfCosArray lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
            if(lockedArray == null)
            {
                lockedArray = new PdfCosArray();
                defaultConfig[PdfNames.Locked] = lockedArray;
            }
            lockedGroups = new PdfOptionalContentGroupList();
            lockedGroups.CosOCGArray = lockedArray;

            // Each group is matched by its CosObject against the three arrays. A group
            // listed in both ON and OFF ends up Off, because the OFF check runs second and
            // overwrites DefaultState.
            for (int i = 0; i < groups.Count; i++)
            {
                // With hasON set, every group goes into onGroups, even one that is also listed in
                // OFF.
                if (onArray.IndexOf(groups[i].CosObject) != -1 || hasON)
                {
                    groups[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                    onGroups.Add(groups[i]);
                }

                if (offArray.IndexOf(groups[i].CosObject) != -1)
                {
                    groups[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    offGroups.Add(groups[i]);
                }

                if (lockedArray.IndexOf(groups[i].CosObject) != -1)
                {
                    groups[i].Locked = true;
                    lockedGroups.Add(groups[i]);
                }
            }

            // Order feeds the display tree; an empty array is stored when it is absent, so the
            // tree is always built from an array held in the document.
            PdfCosArray orderArray = defaultConfig[PdfNames.Order] as PdfCosArray;
            if (orderArray == null)
            {
                orderArray = new PdfCosArray();
                defaultConfig[PdfNames.Order] = orderArray;
            }

            displayTree = new PdfOptionalContentDisplayTree(orderArray, groups);
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return propertiesDictionary;
            }
            set
            {
                propertiesDictionary = value;
            }
        }

        internal PdfOptionalContentGroupList OptionalContentGroups
        {
            get
            {
                return groups;
            }
        }

        internal PdfOptionalContentGroupList DefaultOnGroups
        {
            get
            {
                return onGroups;
            }
        }

        internal PdfOptionalContentGroupList DefaultOffGroups
        {
            get
            {
                return offGroups;
            }
        }

        internal PdfOptionalContentGroupList LockedGroups
        {
            get
            {
                return lockedGroups;
            }
        }

        //tree display properties
        /// <summary>
        /// Gets a reference to PDF optional content display tree object.
        /// </summary>
        public PdfOptionalContentDisplayTree DisplayTree
        {
            get
            {
                return displayTree;
            }
        }
    }
}
