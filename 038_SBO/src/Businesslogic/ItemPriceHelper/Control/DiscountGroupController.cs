using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.DI;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    /// <summary>
    /// Works out the discount a business partner's discount group gives on an item.
    /// </summary>
    public static class DiscountGroupController
    {
        /// <summary>
        /// Reads the partner's discount rows (OSPG) for its discount group object and keeps those
        /// that fit the item: its item group, its manufacturer, or each property the item has. When
        /// several fit (properties), the partner's relation picks the discount: H highest, L
        /// lowest, A average, S the total. No fitting row gives 0.
        /// </summary>
        public static double GetDiscountToApply(BusinessPartner businessPartner, Item item)
        {
            var command = new B1RecordsetCommand("SELECT ObjKey, Discount FROM OSPG WHERE CardCode = @CardCode AND ObjType = @ObjType");
            command.AddParameter("@CardCode", businessPartner.BpCardCode, 15);
            command.AddParameter("@ObjType", ((int)businessPartner.DiscountGroupObject).ToString(CultureInfo.InvariantCulture), 20);
            var rs = command.Execute();

            var discounts = new List<double>();
            while (!rs.EoF)
            {
                var key = rs.GetValueAsInteger("ObjKey");
                bool fits;
                switch (businessPartner.DiscountGroupObject)
                {
                    case DiscountGroupObject.ItemGroup:
                        fits = key == item.ItemGroup;
                        break;
                    case DiscountGroupObject.Manufacturer:
                        fits = key == item.Manufacturer;
                        break;
                    case DiscountGroupObject.Properties:
                        fits = item.Properties.ContainsKey(key) && item.Properties[key];
                        break;
                    default:
                        fits = false;
                        break;
                }

                if (fits)
                {
                    discounts.Add(rs.GetValueAsDouble("Discount"));
                }
                rs.MoveNext();
            }
            GC.Collect();

            if (discounts.Count == 0)
            {
                return 0;
            }

            switch (businessPartner.DiscountGroupRelation)
            {
                case BusinessPartner.DiscountGroupRelationHighest:
                    return discounts.Max();
                case BusinessPartner.DiscountGroupRelationLowest:
                    return discounts.Min();
                case BusinessPartner.DiscountGroupRelationAvarage:
                    return discounts.Average();
                default:
                    return discounts.Sum();
            }
        }
    }
}
