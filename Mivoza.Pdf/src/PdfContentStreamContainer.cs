using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf
{
  /// <summary>
  /// Represents a PDF content stream container.
  /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfContentStreamContainer
    {
        #region Fields

        protected PdfCosDictionaryContainer contentStreamContainer;
        #endregion

        #region  Constructors

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfContentStreamContainer(PdfCosDictionaryContainer contentStreamContainer)
        {
            this.contentStreamContainer = contentStreamContainer;
        }

        #endregion

        #region Properties

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfCosDictionaryContainer ContentStreamContainer
        {
            get { return contentStreamContainer; }
            set { contentStreamContainer = value; }
        }

        #endregion

        #region  Methods

        internal virtual void DisableAction()
        {
        }

        internal virtual void WriteCoordinateTransform()
        {
        }

        /// <summary>
        /// Prepares the content before the container is changed (rotation, flattening); nothing
        /// by default.
        /// </summary>
        internal virtual void PreChange()
        {
        }



        /// <summary>
        /// Returns the name under which this exact xObject instance is listed in Resources/XObject.
        /// It creates the Resources and XObject dictionaries if they are missing. The match is by
        /// reference, so registering the same instance twice gives the same name, while a separate
        /// object with equal content gets a new name.
        /// </summary>
        internal String RegisterXObject(PdfCosDictionary xObject) 
        {
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resources == null)
            {
              resources = new PdfCosDictionary();
              contentStreamContainer[PdfNames.Resources] = resources;
            }
      
            PdfCosDictionary xObjectDict = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjectDict == null)
            {
              xObjectDict = new PdfCosDictionary();
              resources[PdfNames.XObject] = xObjectDict;
            }

            // Stays empty until a registered entry matches; the length test below selects between
            // reusing that name and adding a new entry.
            String xObjectID = "";

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in xObjectDict.EntryDictionary)
            {
                if (xObject == entry.Value)
                {
                    xObjectID = entry.Key.Value;
                    break;
                }
            }
            if (xObjectID.Length == 0)
            {
                // Names are probed from 0 upward and the first free one is taken. With XO0 and XO2
                // already present, the new entry becomes XO1, so gaps are reused.
                int count = 0;
                xObjectID = String.Format("/XO{0}", count);

                while (xObjectDict[xObjectID] != null)
                {
                    count++;
                    xObjectID = String.Format("/XO{0}", count);
                }

                // Only reached when no entry held this instance, so each instance appears at most
                // once among entries added here.
                xObjectDict[xObjectID] = xObject;
            }

            return xObjectID;
        }

    /// <summary>
    /// Rgb, Cmyk and Gray return FamilyName at once, without creating or touching the resource
    /// dictionaries. Every other type is registered under a CS name in the same way as XObjects.
    /// </summary>
    internal String RegisterColorSpace(PdfColorSpace colorSpace) 
    {
      if ((colorSpace.Type == PdfColorSpaceType.Rgb) ||
          (colorSpace.Type == PdfColorSpaceType.Cmyk) ||
          (colorSpace.Type == PdfColorSpaceType.Gray))
        return colorSpace.FamilyName;

      PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

      if (resources == null)
      {
        resources = new PdfCosDictionary();
        contentStreamContainer[PdfNames.Resources] = resources;
      }
      
      PdfCosDictionary csDict = resources[PdfNames.ColorSpace] as PdfCosDictionary;

      if (csDict == null)
      {
        csDict = new PdfCosDictionary();
        resources[PdfNames.ColorSpace] = csDict;
      }

      String colorSpaceID = "";

      foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in csDict.EntryDictionary)
      {
        // Compared by reference to the stored FileObject object, not by content.
        if (colorSpace.FileObject == entry.Value)
        {
          colorSpaceID = entry.Key.Value;
          break;
        }
      }

      if (colorSpaceID.Length == 0)
      {        
        int count = 0;
        colorSpaceID = String.Format("/CS{0}", count);

        while (csDict[colorSpaceID] != null)
        {
          count++;
          colorSpaceID = String.Format("/CS{0}", count);
        }

        csDict[colorSpaceID] = colorSpace.FileObject;
      }
      
      return colorSpaceID;
    }

    /// <summary>
    /// Same find-or-add scheme for fonts, keyed on the FontDictionary instance and using F-prefixed
    /// names.
    /// </summary>
    internal String RegisterFont(PdfFont font)
    {
      PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
      if (resources == null)
      {
        resources = new PdfCosDictionary();
        contentStreamContainer[PdfNames.Resources] = resources;
      }

      PdfCosDictionary fontDict = resources[PdfNames.Font] as PdfCosDictionary;
      if (fontDict == null)
      {
        fontDict = new PdfCosDictionary();
        resources[PdfNames.Font] = fontDict;
      }

      String fontID = "";

      // Check if a font already exists
      foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in fontDict.EntryDictionary)
      {
        if (font.FontDictionary == entry.Value)
        {
          fontID = entry.Key.Value;
          break;
        }
      }

      if (fontID.Length == 0)
      {
        int count = 0;
        fontID = String.Format("/F{0}", count);

        while (fontDict[fontID] != null)
        {
          count++;
          fontID = String.Format("/F{0}", count);
        }

        fontDict[fontID] = font.FontDictionary;
      }

      return fontID;
    }

    /// <summary>
    /// Same find-or-add scheme for ExtGState entries, keyed on the Options instance and using
    /// GS-prefixed names.
    /// </summary>
    internal String RegisterExtGState(PdfExtendedGraphicState graphicState)
    {
      PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
      if (resources == null)
      {
        resources = new PdfCosDictionary();
        contentStreamContainer[PdfNames.Resources] = resources;
      }

      PdfCosDictionary extGStateDict = resources[PdfNames.ExtGState] as PdfCosDictionary;
      if (extGStateDict == null)
      {
        extGStateDict = new PdfCosDictionary();
        resources[PdfNames.ExtGState] = extGStateDict;
      }

      String graphicStateID = "";

      // Check if a graphic state already exists
      foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in extGStateDict.EntryDictionary)
      {
        if (graphicState.Options == entry.Value)
        {
          graphicStateID = entry.Key.Value;
          break;
        }
      }

      if (graphicStateID.Length == 0)
      {
        int count = 0;
        graphicStateID = String.Format("/GS{0}", count);

        while (extGStateDict[graphicStateID] != null)
        {
          count++;
          graphicStateID = String.Format("/GS{0}", count);
        }

        extGStateDict[graphicStateID] = graphicState.Options;
      }

      return graphicStateID;
    }

    /// <summary>
    /// Same find-or-add scheme for patterns, keyed on the PatternDictionary instance and using PAT-prefixed
    /// names.
    /// </summary>
    internal String RegisterPattern(PdfPattern pattern)
    {
      PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
      if (resources == null)
      {
        resources = new PdfCosDictionary();
        contentStreamContainer[PdfNames.Resources] = resources;
      }

      PdfCosDictionary patternDict = resources[PdfNames.Pattern] as PdfCosDictionary;
      if (patternDict == null)
      {
        patternDict = new PdfCosDictionary();
        resources[PdfNames.Pattern] = patternDict;
      }

      String patternID = "";

      // Check if a pattern already exists.
      foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in patternDict.EntryDictionary)
      {
        if (pattern.PatternDictionary == entry.Value)
        {
          patternID = entry.Key.Value;
          break;
        }
      }

      if (patternID.Length == 0)
      {
        int count = 0;
        patternID = String.Format("/PAT{0}", count);

        while (patternDict[patternID] != null)
        {
          count++;
          patternID = String.Format("/PAT{0}", count);
        }

        patternDict[patternID] = pattern.PatternDictionary;
      }

      return patternID;
    }

    /// <summary>
    /// Same find-or-add scheme for shadings, keyed on the CosDictionary instance and using
    /// SH-prefixed names.
    /// </summary>
    internal String RegisterShading(PdfShading shading)
    {
      PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
      if (resources == null)
      {
        resources = new PdfCosDictionary();
        contentStreamContainer[PdfNames.Resources] = resources;
      }

      PdfCosDictionary shadingDict = resources[PdfNames.Shading] as PdfCosDictionary;
      if (shadingDict == null)
      {
        shadingDict = new PdfCosDictionary();
        resources[PdfNames.Shading] = shadingDict;
      }

      String shadingID = "";

      // Check if a shading already exists
      foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in shadingDict.EntryDictionary)
      {
        if (shading.CosDictionary == entry.Value)
        {
          shadingID = entry.Key.Value;
          break;
        }

      }

      if (shadingID.Length == 0)
      {
        int count = 0;
        shadingID = String.Format("/SH{0}", count);

        while (shadingDict[shadingID] != null)
        {
          count++;
          shadingID = String.Format("/SH{0}", count);
        }

        shadingDict[shadingID] = shading.CosDictionary;
      }

      return shadingID;
    }

    /// <summary>
    /// Looks the name up in this container's resources first, then in each Parent's resources in
    /// turn, so the nearest definition wins. Returns null when no level defines it. Unlike the
    /// registration methods, it never creates dictionaries.
    /// </summary>
    private PdfCosObject FindResource(PdfCosName resourceType, PdfCosName resourceID)
    {
        PdfCosObject result = null;

        PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

        // Starts from the container itself, so its own Parent entry decides the first step up the
        // chain.
        PdfCosDictionary parentDict = contentStreamContainer;

        while (result == null)
        {
            // Look for the resource inside the resource type dictionary of the current dict.
            if (resources != null)
            {
                PdfCosDictionary typeDict = resources[resourceType] as PdfCosDictionary;

                if (typeDict != null)
                {
                    result = typeDict[resourceID];
                }
            }

            if (result == null)
            {
                // If the resource wasn't found in the resource dictionary of current dict then look for it
                // in the resource dictionary of the parent dict until no parent dict is left.
                parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;

                if (parentDict == null)
                {
                    // No parent dictionary is left.
                    break;
                }

                // A level without a Resources dictionary yields null here, and the loop simply
                // moves on to that level's parent.
                resources = parentDict[PdfNames.Resources] as PdfCosDictionary;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the graphics state dictionary.
    /// </summary>
    /// <param name="gsID">The graphics state dictionary entry ID</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfCosDictionary GetGraphicsStateResource(PdfCosName gsID)
    {
      // The "as" cast yields null when the entry exists but is not a dictionary, just as when it
      // is absent.
      return FindResource(PdfNames.ExtGState, gsID) as PdfCosDictionary;
    }

    /// <summary>
    /// Returns the external object.
    /// </summary>
    /// <param name="xObjectID">The external object dictionary entry ID</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfCosStream GetXObjectResource(PdfCosName xObjectID)
    {
      // Only stream entries are returned; a non-stream entry under this name yields null.
      return FindResource(PdfNames.XObject, xObjectID) as PdfCosStream;
    }

    /// <summary>
    /// Returns the font dictionary.
    /// </summary>
    /// <param name="fontID">The font dictionary entry ID</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfCosDictionary GetFontResource(PdfCosName fontID)
    {
      return FindResource(PdfNames.Font, fontID) as PdfCosDictionary;
    }

    /// <summary>
    /// Returns the color space.
    /// </summary>
    /// <param name="colorSpaceID">The color space dictionary entry ID</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfCosObject GetColorSpaceResource(PdfCosName colorSpaceID)
    {
      // Returned uncast because a colour space entry may be a name or an array as well as a
      // dictionary.
      return FindResource(PdfNames.ColorSpace, colorSpaceID);
    }

    /// <summary>
    /// Returns the pattern.
    /// </summary>
    /// <param name="patternID">The pattern dictionary entry ID</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfCosDictionary GetPatternResource(PdfCosName patternID)
    {
      return FindResource(PdfNames.Pattern, patternID) as PdfCosDictionary;
    }

    /// <summary>
    /// Returns the shading.
    /// </summary>
    /// <param name="shadingID">The shading dictionary entry ID</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfCosDictionary GetShadingResource(PdfCosName shadingID)
    {
      return FindResource(PdfNames.Shading, shadingID) as PdfCosDictionary;
    }
    #endregion

  }
}
