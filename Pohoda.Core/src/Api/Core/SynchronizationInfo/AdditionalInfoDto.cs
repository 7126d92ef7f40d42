/*
 * Info entries carrying a message, a code and typed data, also exposed untyped through
 * IAdditionalInfoDto; the non-generic form uses object data.
 */
namespace Pohoda.Core.Api.Core.SynchronizationInfo
{
    public class AdditionalInfoDto : AdditionalInfoDto<object>
    {
        public AdditionalInfoDto() { }
    }

    public class AdditionalInfoDto<TData> : IAdditionalInfoDto
    {
        public string Message { get; set; }

        public virtual string Type { get => AdditionalInfoType.Info; }

        public string Code { get; set; }

        public string ExceptionType { get => Code; }

        object IAdditionalInfoDto.Data
        {
            get => Data;
            set
            {
                // A null value fails the is test, so it throws even when TData is a reference
                // type.
                if(!(value is TData))
                {
                    throw new System.Exception("Invalid data type");
                }

                Data = (TData)value;
            }
        }

        public TData Data { get; set; }
    }
}
