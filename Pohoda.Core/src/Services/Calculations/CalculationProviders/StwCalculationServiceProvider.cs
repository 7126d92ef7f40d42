/*
 * Creates a StwDocumentCalculationService from the IoC container and initialises its rounding and
 * its VAT calculation method from the values the caller passes in.
 */
using System;
using MvvmCross;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Calculations.DocumentCalculation;
using Velsara.Calculations.VatCalculation.DataModels;

namespace Pohoda.Core.Services.Calculations.CalculationProviders
{
    public class StwCalculationServiceProvider
    {
        public static StwCalculationServiceProvider Instance => Lazy.Value;

        /// <summary>
        /// Builds the single provider instance on first access to Instance.
        /// </summary>
        private static Lazy<StwCalculationServiceProvider> Lazy = new(() => new StwCalculationServiceProvider());

        private StwCalculationServiceProvider()
        {
        }

        public StwDocumentCalculationService CreateDocumentCalculationService(
            DocumentRoundingInfo roundingInfo, VatCalculationMethodDeterminingInfo vatCalculationMethodDeterminingInfo)
        {
            StwDocumentCalculationService stwDocumentCalculationService =
                Mvx.IoCProvider.Resolve<StwDocumentCalculationService>();
            // Rounding info is converted with ToAlredorDocumentRoundingInfo before it is passed
            // in. The VAT method info is used exactly as given.
            stwDocumentCalculationService.InitializeRounding(roundingInfo.ToAlredorDocumentRoundingInfo());
            stwDocumentCalculationService.InitializeVatCalculationMethod(vatCalculationMethodDeterminingInfo);

            return stwDocumentCalculationService;
        }
    }
}
