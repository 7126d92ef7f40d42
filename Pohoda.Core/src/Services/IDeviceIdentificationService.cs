/*
 * Returns a unique device ID, with an overload taking user and company Guids.
 */
using System;

namespace Pohoda.Core.Services
{
    public interface IDeviceIdentificationService
    {
        string GetUniqueDeviceId();

        string GetUniqueDeviceId(Guid userId, Guid companyId);
    }
}
