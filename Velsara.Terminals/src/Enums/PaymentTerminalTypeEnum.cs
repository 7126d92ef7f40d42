/*
 * Eighteen public terminal types numbered implicitly from 0 in order. Inserting a member mid-list
 * shifts the numbers of every member after it.
 */
namespace Velsara.Terminals.Enums
{
    public enum PaymentTerminalTypeEnum
    {
        IngenicoCs,
        IngenicoCsob,
        IngenicoKb,
        IngenicoReiffeisen,
        IngenicoUnicredit,
        VerifoneCsob,
        VerifoneUnicredit,
        YomaniKb,
        PaxComGate,
        IngenicoMoneta,
        SunmiNexo,
        IngenicoKbSmartPay,
        YomaniKbSmartPay,
        NexgoComGate,
        IngenicoCsGpe,
        IngenicoFio,
        PaxCsob,
        EGatewayIntegrated
    }
}
