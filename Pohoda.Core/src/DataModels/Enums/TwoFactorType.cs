namespace Pohoda.Core.DataModels.Enums
{
    /// <summary>
    /// For server-side two factor types
    /// </summary>
    public enum TwoFactorType
    {
        Unknown = 0,
        EmailCode,
        PhoneCode,
        GoogleAuthenticator
    }
}
