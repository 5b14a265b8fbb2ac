/*
 * Groups constant menu identifier strings: one configuration entry and two right-click entries.
 */
namespace QuickCreate
{
    public struct MenuItems
    {
        public const string QuickCreateConfig = "BOY_23_QCCONF";

        public const string QuickCreateBpRightClick = "BOY_23_QUIC_QCCONFB";
        public const string QuickCreateItemRightClick = "BOY_23_QUIC_QCCONFI";
    }
}
