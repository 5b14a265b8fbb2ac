/*
 * Builds a small XML record of the running installation for feedback. The constructor reads the
 * major and raw version from cached startup data and the database server type, and GetAsXElement
 * writes them as three child elements under a customer element. The values are captured once at
 * construction, so repeated calls return the same data.
 */
using System.Xml.Linq;
using static SBO.QuariFen.Addon;
using SBO.Feedback.Model;

namespace SBO.Feedback.Control
{
    public class CustomerController
    {
        private const string CustomerRoot = "customer";
        private const string SboVersionRaw = "sboVersionRaw";
        private const string SboVersionMajor = "sboVersionMajor";
        private const string DatabaseType = "databaseType";

        private readonly Customer _customer;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerController"/> class.
        /// </summary>
        public CustomerController()
        {
            // Stays empty when there is no DI connection or reading the server type throws, so the
            // XML still has a databaseType element, just with empty text.
            string dbType = string.Empty;
            try
            {
                if (AddonData.ConnectedToDi)
                    dbType = SBO.DI.Connection.SboCompany.DbServerType.ToString();
            }
            catch
            {
                //catching this here that the feedback call doesnt interop
            }

            _customer = new Customer(CachedStartupInformation.SapVersionMajor,CachedStartupInformation.SapVersionRaw, dbType);
        }

        #region To XML

        /// <summary>
        /// Gets the xml as x element.
        /// </summary>
        /// <returns></returns>
        public XElement GetAsXElement()
        {
            var element = new XElement(CustomerRoot);
            element.Add(new XElement(SboVersionMajor, _customer.SboVersionMajor.ToString()));
            element.Add(new XElement(SboVersionRaw, _customer.SboVersionRaw));
            element.Add(new XElement(DatabaseType, _customer.DatabaseType));

            return element;
        }

        #endregion
    }
}
