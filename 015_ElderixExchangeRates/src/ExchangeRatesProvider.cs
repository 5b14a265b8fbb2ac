/*
 * Selects which feed the rate checker downloads. The checker's constructor maps each value to its
 * own fetch routine.
 */
namespace Elderix.ExchangeRates
{
    public enum ExchangeRatesProvider
    {
        NationalBankDk = 0,
        EuropeanCentralBank = 1,
        BankOfIsrael = 2,
        WestPacNz = 3,
        BankOfCanada = 4,
        CzechNationalBank = 5,
        Nordea = 6,
        ReserveBankOfAustralia = 7,
        FederalTaxadministrationSwitzerland = 8
    };
}
