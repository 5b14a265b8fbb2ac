/*
 * Kinds of business object value, such as partners, currencies and items. The enum is marked
 * Obsolete, so each reference raises a warning, and the members take implicit numbers from 0 in
 * order.
 */
using System;

namespace SBO.DI
{
    [Obsolete("20110905: Candidate for deletion - Contact KLM if you see this message")]
    public enum ObjectValueTypes
    {
        BusinesspartnerType,

        BusinesspartnerGroup,

        Currency,

        ShippingType,

        Indicator,

        Project,

        Language,

        SalesEmployee,

        Country,

        PaymentTerms,

        Pricelist,

        DunningTerm,

        CreditCardType,

        Bank,

        TaxStatus,

        Businesspartner,

        Item,
    }
}
