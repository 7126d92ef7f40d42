/*
 * Two plain shapes: a raw response with a numeric Type and a message, and a result with a success
 * flag, status code, message and enum type.
 */
namespace Pohoda.Core.DataModels {

    public class TwoFactorTypeResponseDto
    {
        public int Type { get; set; }

        public string Message { get; set; }
    }

    public class TwoFactorTypeResponse
    {
        public bool Successful { get; set; }

        public int Status { get; set; }

        public string Message { get; set; }

        public DataModels.Enums.TwoFactorType TwoFactorType { get; set; }
    }
}
