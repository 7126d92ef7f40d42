/*
 * Abstract base for registration-number filters, made of a search text and three flags that select
 * items with serial numbers, items with batches, or items without any registration number. It
 * supplies IsEmpty and leaves IsDefault to subclasses, which differ in which of the flags they
 * require.
 */
using MvvmCross.Commands;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{  
    public abstract class RegistrationNumberFilterSectionModelBase : FilterSectionModelBase
    {
        private string registrationNumber;
        public string RegistrationNumber
        {
            get => registrationNumber;
            set
            {
                if (registrationNumber == value)
                {
                    return;
                }

                registrationNumber = value;

                RaisePropertyChanged(() => RegistrationNumber);
            }
        }

        private bool hasSerialNumber;
        /// <summary>
        /// Obsahuje sériové číslo.
        /// </summary>
        public bool HasSerialNumber
        {
            get => hasSerialNumber;
            set
            {
                if (hasSerialNumber == value)
                {
                    return;
                }

                hasSerialNumber = value;
                RaisePropertyChanged(() => HasSerialNumber);
            }
        }

        private bool hasBatch;
        /// <summary>
        /// Obsahuje šaržové číslo.
        /// </summary>
        public bool HasBatch
        {
            get => hasBatch;
            set
            {
                if (hasBatch == value)
                {
                    return;
                }

                hasBatch = value;
                RaisePropertyChanged(() => HasBatch);
            }
        }

        private bool isWithoutRegistrationNumber;
        /// <summary>
        /// <see cref="DataModels.DocumentModels.BodyModels.Item.ItemLineModelEx.LogicStorageCode"/> je rovno <c>null</c>, resp agendový model k němu vytvořený je v základním stavu
        /// , tedy bez série čísel (ani nepodporuje).
        /// </summary>
        public bool IsWithoutRegistrationNumber
        {
            get => isWithoutRegistrationNumber;
            set
            {
                if (isWithoutRegistrationNumber == value)
                {
                    return;
                }

                isWithoutRegistrationNumber = value;
                RaisePropertyChanged(() => IsWithoutRegistrationNumber);
            }
        }

        /// <summary>
        /// The section is empty when none of the three flags is ticked; for example, HasBatch true
        /// alone makes it non-empty. The registration number text plays no part here, so typed text
        /// with every flag off still counts as empty.
        /// </summary>
        public override bool IsEmpty() => !HasSerialNumber && !HasBatch && !IsWithoutRegistrationNumber;
    }
}
