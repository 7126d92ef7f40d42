/*
 * Keeps the selected payment type in a list in step with the payment type id stored on a filter
 * model that supports payment types. The Filter must be assigned before PaymentTypes, because
 * assigning the list looks up Filter.PaymentTypeId to pick the selection. Choosing a selection
 * writes its Guid back to the filter. If the stored id has no match in a new list, the selection
 * becomes null, and when that changes it, the filter's id is cleared as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels.Components;

public class PaymentTypeComponent : MvxNotifyPropertyChanged
{
    private IFilterWithPaymentTypeSupport filter;
    public IFilterWithPaymentTypeSupport Filter
    {
        get => filter;
        set
        {
            if (filter == value) return;

            filter = value;
            RaisePropertyChanged(() => Filter);
        }
    }

    private List<PaymentType> paymentTypes;
    public List<PaymentType> PaymentTypes
    {
        get => paymentTypes;
        set
        {
            if (paymentTypes == value) return;

            paymentTypes = value;
            RaisePropertyChanged(() => PaymentTypes);
            // The selection is resolved again each time the list instance changes. Assigning the
            // same list instance does nothing.
            SelectedPaymentType = GetSelectedPaymentType(Filter.PaymentTypeId);
        }
    }

    private PaymentType selectedPaymentType;
    public PaymentType SelectedPaymentType
    {
        get => selectedPaymentType;
        set
        {
            if (selectedPaymentType == value) return;

            selectedPaymentType = value;
            RaisePropertyChanged(() => SelectedPaymentType);
            // A null selection stores null. Otherwise the Guid is passed through NullIfEmpty
            // before it is stored.
            Filter.PaymentTypeId = value?.Guid.NullIfEmpty();
        }
    }

    private PaymentType GetSelectedPaymentType(Guid? paymentTypeId)
    {
        // EmptyIfNull makes a missing id comparable with the list's Guids. The method returns null
        // when the list is null or nothing matches.
        paymentTypeId = paymentTypeId.EmptyIfNull();

        return PaymentTypes?
            .FirstOrDefault(pt => pt.Guid == paymentTypeId);
    }
}
