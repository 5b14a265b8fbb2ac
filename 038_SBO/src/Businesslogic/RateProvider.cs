/*
 * Lists exchange rate providers. The Obsolete attribute makes any reference to this enum raise a
 * warning.
 */
using System;

namespace SBO.Businesslogic
{
    [Obsolete("Contact KLM if you see this (candidate for deletion))02-11-2011")]
    public enum RateProvider
    {
        NationalBankDk,
        EuropeanCentralBank,
        BankOfIsrael,
        WestPacNz,
        BankOfCanada,
        CzechNationalBank,
        Nordea
    }
}
