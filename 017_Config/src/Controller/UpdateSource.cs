/*
 * Declares three values, Startup, MainConfiguration and Wizard, numbered 0, 1, 2 by order.
 */
namespace Config.Controller
{
    public enum UpdateSource
    {
        Startup,
        MainConfiguration,
        Wizard
    }
}
