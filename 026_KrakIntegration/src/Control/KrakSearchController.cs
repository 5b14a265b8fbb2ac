using System.Globalization;
using KrakIntegration.dk.krak.webservice.basicservices;
using KrakIntegration.dk.krak.webservice.basicservices2;
using KrakIntegration.dk.krak.webservice.login;
using KrakIntegration.Model;

namespace KrakIntegration.Control
{
    /// <summary>
    /// Searches the directory with the account of the configuration. The services' errors come as
    /// SoapException.
    /// </summary>
    public class KrakSearchController
    {
        /// <summary>
        /// The directory hits for a partner: by its CVR number when it has one, else by its phone,
        /// else by its name and postal code. Companies are searched when the product licence holds
        /// the company search, private persons when it holds the phone search.
        /// </summary>
        public KrakBpSearchResult GetKrakBusinessPartners(KrakBusinesspartner krakBp)
        {
            var result = new KrakBpSearchResult();
            var configuration = ConfigurationController.GetConfiguration();

            string cvrNumber = krakBp.CvrNumber != 0 ? krakBp.CvrNumber.ToString(CultureInfo.InvariantCulture) : string.Empty;
            string phone = cvrNumber.Length == 0 ? krakBp.Phone ?? string.Empty : string.Empty;
            string name = cvrNumber.Length == 0 && phone.Length == 0 ? krakBp.BusinesspartnerName ?? string.Empty : string.Empty;
            string postalCode = name.Length != 0 ? krakBp.PostalCode ?? string.Empty : string.Empty;

            if (configuration == null || cvrNumber.Length + phone.Length + name.Length == 0)
            {
                return result;
            }

            string ticket = new TicketCentral().GetTicket(configuration.Username, configuration.Password, configuration.ProductId);

            if (configuration.CompanySearch)
            {
                AddListings(result, new CompanySearch().SearchCompanies(ticket, name, phone, cvrNumber, postalCode));
            }

            if (configuration.TeleSearch && cvrNumber.Length == 0)
            {
                AddListings(result, new TeleSearch().SearchSubscribers(ticket, name, phone, postalCode));
            }

            return result;
        }

        private static void AddListings(KrakBpSearchResult result, Listing[] listings)
        {
            foreach (var listing in listings ?? new Listing[0])
            {
                result.KrakBusinessPartners.Add(new KrakBusinesspartner
                {
                    KrakUid = listing.KrakUid,
                    BusinesspartnerName = listing.Name,
                    Address = listing.Address,
                    Street = listing.Street,
                    StreetNumber = listing.StreetNumber,
                    Place = listing.Place,
                    PostalCode = listing.PostalCode,
                    City = listing.City,
                    Phone = listing.Phone,
                    CellPhone = listing.CellPhone,
                    CvrNumber = CvrController.GetCvrDigitsFromString(listing.CvrNumber ?? string.Empty),
                    Url = listing.Url,
                    Email = listing.Email
                });
            }
        }
    }
}
