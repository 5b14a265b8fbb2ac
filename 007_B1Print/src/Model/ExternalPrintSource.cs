/*
 * Print sources; DocumentPrinting is 0, so it is the default value.
 */
namespace B1Print.Model
{
    public enum ExternalPrintSource
    {
        DocumentPrinting = 0,
        AccountBalancePrinting = 1,
        DunningWizard = 2,
        InternalPrinting = 3,
        CustomPrinting = 4
    }
}
