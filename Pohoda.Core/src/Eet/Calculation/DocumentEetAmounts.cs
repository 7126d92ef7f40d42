using Velsara.Eet.Models.Interfaces;

namespace Pohoda.Core.Eet.Calculation
{
    /// <summary>
    /// VO - objekt uchovávající property dle <see cref="IEetSaleAmounts"/>, které mají položky
    /// <see cref="IAlredorEetDocument.Items"/> pro každé jednotlivé <see cref="IAlredorEetDocumentItem.AlredorVatRateType"/>
    /// </summary>
    public class DocumentEetAmounts
    {
        /// <summary>
        /// celkova castka trzby – celkova castka uctovaneho platebniho prostredku
        /// </summary>
        public decimal? SaleTotalAmount { get; set; }

        /// <summary>
        /// celkovy zaklad dane zakladni snizene sazby DPH - celkova castka tržby v EET za zboží nebo služby, na které se vztahuje zákonem stanovená základní sazba DPH včetně dopravy zboží provedené jako plnění s místem plnění v ČR
        /// </summary>
        public decimal? BasicVatRateTotalTaxBase { get; set; }

        /// <summary>
        /// celkova dan zakladni snizene sazby DPH - celkova castka DPH v tržbě v EET za zboží nebo služby, na které se vztahuje zákonem stanovená základní sazba DPH včetně dopravy zboží provedené jako plnění s místem plnění v ČR
        /// </summary>
        public decimal? BasicVatRateTotalVat { get; set; }

        /// <summary>
        /// celkovy zaklad dane prvni snizene sazby DPH - celkova castka tržby v EET za zboží nebo služby, na které se vztahuje zákonem stanovená první snížená sazba DPH včetně dopravy zboží provedené jako plnění s místem plnění v ČR
        /// </summary>
        public decimal? FirstReducedVatRateTotalTaxBase { get; set; }

        /// <summary>
        /// celkova dan prvni snizene sazby DPH - celkova castka DPH v tržbě v EET za zboží nebo služby, na které se vztahuje zákonem stanovená první snížená sazba DPH včetně dopravy zboží provedené jako plnění s místem plnění v ČR
        /// </summary>
        public decimal? FirstReducedVatRateTotalVat { get; set; }

        /// <summary>
        /// celkovy zaklad dane druhe snizene sazby DPH - celkova castka tržby v EET za zboží nebo služby, na které se vztahuje zákonem stanovená druhá snížená sazba DPH včetně dopravy zboží provedené jako plnění s místem plnění v ČR.
        /// </summary>
        public decimal? SecondReducedVatRateTotalTaxBase { get; set; }

        /// <summary>
        /// celkova dan druhe snizene sazby DPH - celkova castka DPH v tržbě v EET za zboží nebo služby, na které se vztahuje zákonem stanovená druhá snížená sazba DPH včetně dopravy zboží provedené jako plnění s místem plnění v ČR
        /// </summary>
        public decimal? SecondReducedVatRateTotalVat { get; set; }

        /// <summary>
        /// celkova castka plneni osvobozena od dane - celkova castka tržby v EET za zboží nebo služby, které nejsou předmětem daně, za osvobozená plnění nebo za zboží nebo služby, na které se vztahuje zákonem stanovená první nebo druhá snížená sazba DPH včetně dopravy zboží provedené jako plnění s místem plnění v ČR
        /// </summary>
        public decimal? TaxFreeTaxBaseTotalAmount { get; set; }

        /// <summary>
        /// celkova castka plneni z prodeje zbozi podle prvniho odstavce &#167; 90 - celkova castka tržby v EET za zboží při prodeji, na které se vztahuje zákonem stanovená základní sazba DPH, jehož dodání je osvobozeno od DPH (§90 odst. 1)
        /// </summary>
        public decimal? UsedGoodsSaleWithBasicVatRateTotalAmount { get; set; }

        /// <summary>
        /// celkova castka plneni z prodeje zbozi podle prvniho odstavce &#167; 90 - celkova castka tržby v EET za zboží při prodeji, na které se vztahuje zákonem stanovená první snížená sazba DPH, jehož dodání je osvobozeno od DPH (§90 odst. 1)
        /// </summary>
        public decimal? UsedGoodsSaleWithFirstReducedVatRateTotalAmount { get; set; }

        /// <summary>
        /// celkova castka plneni z prodeje zbozi podle prvniho odstavce &#167; 90 - celkova castka tržby v EET za zboží při prodeji, na které se vztahuje zákonem stanovená druhá snížená sazba DPH, jehož dodání je osvobozeno od DPH (§90 odst. 1)
        /// </summary>
        public decimal? UsedGoodsSaleWithSecondReducedVatRateTotalAmount { get; set; }

        /// <summary>
        /// castka cerpane zalohy, doplatek - predpokladana celkova castka budoucich plneni placenych prostrednictvim zalohove faktury nebo budouci částka vyrovnávací faktury
        /// </summary>
        public decimal? IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }

        /// <summary>
        /// castka budouciho drobneho dodatecneho zdanitelneho plneni, nenarokovana sleva a vyrovnani zalohy - predpokladana celkova castka budoucich plneni placenych prostrednictvim zalohové faktury nebo budoucí částka vyrovnávací faktury
        /// </summary>
        public decimal? SubsequentDrawingOrSettlementPaymentsTotalAmount { get; set; }

        /// <summary>
        /// celkova castka plneni v rezimu zvlastniho zpusobu zdanneni cestovni sluzby
        /// </summary>
        public decimal? TravelServiceTotalAmount { get; set; }

        /// <summary>
        /// Aplikuje daný koeficient na všechny property u <see cref="IEetSaleAmounts"/>, které nejsou null
        /// </summary>
        /// <param name="coefficient"></param>
        public void ApplyCoefficient(decimal coefficient)
        {
            // Each amount is rounded on its own after scaling, so rounded parts may not add up to
            // a rounded total. Example: 100.005 × 1 gives 100.01.
            if (BasicVatRateTotalTaxBase.HasValue)
            {
                BasicVatRateTotalTaxBase = Round(BasicVatRateTotalTaxBase.Value * coefficient);
            }

            if (BasicVatRateTotalVat.HasValue)
            {
                BasicVatRateTotalVat = Round(BasicVatRateTotalVat.Value * coefficient);
            }

            if (FirstReducedVatRateTotalTaxBase.HasValue)
            {
                FirstReducedVatRateTotalTaxBase = Round(FirstReducedVatRateTotalTaxBase.Value * coefficient);
            }

            if (FirstReducedVatRateTotalVat.HasValue)
            {
                FirstReducedVatRateTotalVat = Round(FirstReducedVatRateTotalVat.Value * coefficient);
            }

            if (SecondReducedVatRateTotalTaxBase.HasValue)
            {
                SecondReducedVatRateTotalTaxBase = Round(SecondReducedVatRateTotalTaxBase.Value * coefficient);
            }

            if (SecondReducedVatRateTotalVat.HasValue)
            {
                SecondReducedVatRateTotalVat = Round(SecondReducedVatRateTotalVat.Value * coefficient);
            }

            if (TaxFreeTaxBaseTotalAmount.HasValue)
            {
                TaxFreeTaxBaseTotalAmount = Round(TaxFreeTaxBaseTotalAmount.Value * coefficient);
            }

            if (UsedGoodsSaleWithBasicVatRateTotalAmount.HasValue)
            {
                UsedGoodsSaleWithBasicVatRateTotalAmount = Round(UsedGoodsSaleWithBasicVatRateTotalAmount.Value * coefficient);
            }

            if (UsedGoodsSaleWithFirstReducedVatRateTotalAmount.HasValue)
            {
                UsedGoodsSaleWithFirstReducedVatRateTotalAmount = Round(UsedGoodsSaleWithFirstReducedVatRateTotalAmount.Value * coefficient);
            }

            if (UsedGoodsSaleWithSecondReducedVatRateTotalAmount.HasValue)
            {
                UsedGoodsSaleWithSecondReducedVatRateTotalAmount =
                    Round(UsedGoodsSaleWithSecondReducedVatRateTotalAmount.Value * coefficient);
            }

            if (IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount.HasValue)
            {
                IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount =
                    Round(IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount.Value * coefficient);
            }

            if (SubsequentDrawingOrSettlementPaymentsTotalAmount.HasValue)
            {
                SubsequentDrawingOrSettlementPaymentsTotalAmount = Round(SubsequentDrawingOrSettlementPaymentsTotalAmount.Value * coefficient);
            }

            if (TravelServiceTotalAmount.HasValue)
            {
                TravelServiceTotalAmount = Round(TravelServiceTotalAmount.Value * coefficient);
            }
        }

        /// <summary>
        /// Rounds to two decimals, with halves going away from zero: 2.345 → 2.35, −2.345 → −2.35.
        /// Banker's rounding would give 2.34 instead.
        /// </summary>
        private decimal Round(decimal amount)
        {
            return decimal.Round(amount, 2, System.MidpointRounding.AwayFromZero);
        }
    }
}
