/*
 * Checks the data-annotation rules on a business partner made by the partner factory. It covers
 * the new partner's country and customer flag, the name requirement, and how the IC and ZIP shapes
 * are judged for a Czech or a foreign country. Each test builds one partner, changes its fields
 * step by step, and compares the sorted list of refused member names after each step.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Enterprise.Tests.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Xunit;

namespace Enterprise.Tests.Core.Foundation
{
    [Collection(StartedProgramCollection.Name)]
    public class BusinessPartnerValidationTests
    {
        /// <summary>
        /// The fixture is taken only so xUnit joins this class to the shared collection; the
        /// constructor keeps nothing.
        /// </summary>
        public BusinessPartnerValidationTests(StartedProgram program)
        {
        }

        [Fact]
        public async Task ANewPartnerIsACzechCustomer_RefusedWithoutAName_OrWithAnIcOrZipNotInTheCzechShape()
        {
            var partner = await BusinessPartnerFactory.GetInstance().Instantiate();
            Assert.Equal(("CZ", true), (partner.Country, partner.IsCustomer));
            partner.City = "Brno";
            // With a city but no name, both CompanyName and Name are refused; setting CompanyName
            // alone below clears both.
            Assert.Equal(new[] { nameof(BusinessPartner.CompanyName), nameof(BusinessPartner.Name) }, InvalidMembers(partner));

            partner.CompanyName = "Firma s.r.o.";
            partner.IC = "12345678";
            partner.ZIP = "602 00";
            Assert.Empty(InvalidMembers(partner));

            partner.IC = "123456789";
            partner.ZIP = "6020";
            // Nine IC digits and a four-character ZIP break the Czech shape; the expected list is
            // alphabetical because InvalidMembers sorts.
            Assert.Equal(new[] { nameof(BusinessPartner.IC), nameof(BusinessPartner.ZIP) }, InvalidMembers(partner));
        }

        [Fact]
        public async Task AForeignPartnersIcMayHoldUpToFifteenLettersOrDigits_AndItsZipIsNotChecked()
        {
            var partner = await BusinessPartnerFactory.GetInstance().Instantiate();
            partner.City = "Berlin";
            partner.CompanyName = "Firma GmbH";
            partner.Country = "DE";
            partner.IC = "HRB123456789012";
            partner.ZIP = "D-10115";
            Assert.Empty(InvalidMembers(partner));

            // Sixteen characters, one over the foreign limit, refuse only IC; the ZIP with a
            // letter prefix is still not checked.
            partner.IC = "HRB1234567890123";
            Assert.Equal(new[] { nameof(BusinessPartner.IC) }, InvalidMembers(partner));
        }

        /// <summary>The members the partner screen's check (Validator.TryValidateObject, all properties) refuses, in order.</summary>
        private static string[] InvalidMembers(BusinessPartner partner)
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(partner, new ValidationContext(partner), results, true);
            // One result may name several members; sorting makes the comparison independent of the
            // order in which the validator reports them.
            return results.SelectMany(r => r.MemberNames).OrderBy(m => m).ToArray();
        }
    }
}
