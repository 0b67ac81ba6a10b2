/*
 * Flag values for license kinds; NoLicense is zero, the empty combination.
 */
using System;

namespace SharedClasses.Defines
{
    [Flags]
    public enum LicenseType
    {
        NoLicense = 0,
        FreeLicense = 1,
        BusinessLicense = 2
    }
}
