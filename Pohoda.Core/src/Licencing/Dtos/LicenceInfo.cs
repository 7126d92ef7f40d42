/*
 * Defines the GET request for company licence data and the licence record it returns. LicenceInfo
 * works out its status from the effective end date against server or local time. It compares by
 * value over its four stored fields, so callers can tell when a downloaded licence differs from
 * the saved one.
 */
using System;
using System.Runtime.Serialization;
using MvvmCross;
using Newtonsoft.Json;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Licencing.Enums;
using Pohoda.Core.Services;
using ServiceStack;
using Velsara.Common.Attributes;
using Velsara.Common.Licencing.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.Licencing.Dtos
{

    [Route("/Company/GetLicenceInfo")]
    public class LicenceInfoRequestDto : IReturn<LicenceInfo>, IGet
    {
    }

    public class LicenceInfo : IEquatable<LicenceInfo>
    {
        /// <summary>
        /// Computed, not serialized; a missing effective end date means no licence rather than an
        /// expired one.
        /// </summary>
        [IgnoreDataMember]
        public LicenceStatusEnum LicenceStatus
        {
            get
            {
                if (LicenceEffectiveValidTo == null)
                {
                    return LicenceStatusEnum.None;
                }

                // Prefers the server's clock from the last API response and falls back to local
                // time, so a changed device clock has less effect.
                var currentDateTime = CommonApiClientProvider.CommonApiClient.ServerTimeFromLastResponse ??
                                      Mvx.IoCProvider.Resolve<IDateTimeOffsetService>().Now;
                // Only dates are compared, so the licence stays valid through its whole last day
                // and expires the next day.
                if (LicenceEffectiveValidTo.Value.Date < currentDateTime.Date)
                {
                    return LicenceStatusEnum.Expired;
                }

                return LicenceStatusEnum.Valid;
            }
        }

        public DateTime? LicenceValidTo { get; set; }

        public DateTime? LicenceEffectiveValidTo { get; set; }

        [RangeEnum(typeof(MphVariantEnum))]
        public MphVariantEnum MphVariant { get; set; }

        [RangeEnum(typeof(LicenceOriginEnum))]
        public LicenceOriginEnum LicenceOrigin { get; set; }

        public bool Equals(LicenceInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Nullable.Equals(LicenceValidTo, other.LicenceValidTo)
                   && Nullable.Equals(LicenceEffectiveValidTo, other.LicenceEffectiveValidTo)
                   && MphVariant == other.MphVariant
                   && LicenceOrigin == other.LicenceOrigin;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so an instance of a derived type is never equal to a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((LicenceInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiplication by 397 wrap on overflow instead of throwing.
                var hashCode = LicenceValidTo.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)MphVariant;
                hashCode = (hashCode * 397) ^ (int)LicenceOrigin;
                return hashCode;
            }
        }
    }
}
