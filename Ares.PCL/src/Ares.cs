/*
 * Looks up a company by its identification number in a remote register over HTTP, parses the XML
 * reply into a flat record of id, tax number, firm name and address parts, and checks eight-digit
 * ids with a weighted checksum. AresCompanyByIC_Basic builds the query from the static
 * BasicDataUrl, downloads the body and passes it to FillAresDataFromResponseString, which fills
 * the record in place. A blank body or a reply without an id element becomes a dedicated
 * exception, while network and XML errors propagate uncaught. IsValidTaxId is static and works
 * apart from the lookup.
 */
using System;
using System.Net.Http;
using System.Xml;
using System.Threading.Tasks;
using System.IO;

namespace Ares.PCL
{
    /// <summary>
    /// Holds the raw element texts of one reply; a field stays null when its element was absent.
    /// </summary>
    public class AresBasicResponse
    {
        public string IC;
        public string DIC;
        public string Obchodni_firma;

        public string Nazev_ulice;
        public string Cislo_orientacni;
        public string Cislo_domovni;
        /// <summary>
        /// Joins the house number and the orientation number, e.g. CD "1234" with CO "5" gives
        /// "1234/5". With only one of them it returns that one, and with neither it returns an
        /// empty string, never null.
        /// </summary>
        public string Cislo
        {
            get
            {
                string result = "";

                if (!string.IsNullOrEmpty(Cislo_orientacni) && !string.IsNullOrEmpty(Cislo_domovni))
                {
                    result = string.Format("{0}/{1}", Cislo_domovni, Cislo_orientacni);
                }
                else if (string.IsNullOrEmpty(Cislo_orientacni) && !string.IsNullOrEmpty(Cislo_domovni))
                {
                    result = Cislo_domovni;
                }
                else if (!string.IsNullOrEmpty(Cislo_orientacni) && string.IsNullOrEmpty(Cislo_domovni))
                {
                    result = Cislo_orientacni;
                }

                return result;
            }
        }

        public string PSC;
        public string Nazev_obce;
    }

    public class LoginC
    {
        public string UserName;
        public string Password;
    }

    public class ResponseString
    {
        public string Value;
    }

    public class AresService
    {
        /// <summary>
        /// Address of the register's basic-data query; a setting, so that it can point at another
        /// machine.
        /// </summary>
        public static string BasicDataUrl { get; set; } = "http://wwwinfo.mfcr.cz/cgi-bin/ares/darv_bas.cgi";

        /// <summary>
        /// The id is inserted into the query string as given, with no check through IsValidTaxId.
        /// </summary>
        public async Task<AresBasicResponse> AresCompanyByIC_Basic(string ic)
        {
            var aresBasicResponse = new AresBasicResponse();

            var url = string.Format("{0}?ico={1}", BasicDataUrl, ic);

            var client = new HttpClient();
            var content = await client.GetStringAsync(url);

            // A null or whitespace-only body is reported as ResponseException before any parsing
            // is tried.
            if (string.IsNullOrWhiteSpace(content))
            {
                throw new ResponseException(string.Format("{0}", "Požadavek na ARES skončil chybou "));
            }
            await FillAresDataFromResponseString(aresBasicResponse, content);

            // Null here means no D:ICO element was read at all. An empty D:ICO element yields ""
            // and still counts as found.
            if (aresBasicResponse.IC == null)
            {
                throw new CompanyNotExistingException("Firma nenalezena.");
            }

            return aresBasicResponse;
        }

        /// <summary>
        /// Walks every node of the document, so for a tag that occurs more than once the last value
        /// wins.
        /// </summary>
        private async Task FillAresDataFromResponseString(AresBasicResponse aresBasicResponse, string content)
        {
            var contentStream = new StringReader(content);
            var readerSettings = new XmlReaderSettings();
            // XmlReader refuses its async methods unless Async is set on the settings it was
            // created with.
            readerSettings.Async = true;
            using (var xmlreader = XmlReader.Create(contentStream, readerSettings))
            {
                /**
D:ICO - IC
D:DIC - DIC
D:OF - Obchodni firma
D:NU - Nazev ulice
D:CD - Cislo domovni
D:CO - Cislo orientacni
D:PSC - PSC
D:N - Nazev obce
                */
                bool moved = false;
                // ReadElementContentAsStringAsync already leaves the reader on the node after the
                // end tag. The moved flag skips ReadAsync for that pass, so a start element
                // directly following a read one is not stepped over.
                while (moved || await xmlreader.ReadAsync())
                {
                    moved = false;
                    if (xmlreader.IsStartElement())
                    {
                        string tagName = xmlreader.Name;
                        moved = true;
                        // Matching uses the prefixed name, so the same elements under another
                        // namespace prefix would fall to default and be left unread.
                        switch (tagName)
                        {
                            case "D:ICO":
                                aresBasicResponse.IC = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            case "D:DIC":
                                aresBasicResponse.DIC = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            case "D:OF":
                                aresBasicResponse.Obchodni_firma = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            case "D:NU":
                                aresBasicResponse.Nazev_ulice = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            case "D:CD":
                                aresBasicResponse.Cislo_domovni = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            case "D:CO":
                                aresBasicResponse.Cislo_orientacni = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            case "D:PSC":
                                aresBasicResponse.PSC = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            case "D:N":
                                aresBasicResponse.Nazev_obce = await xmlreader.ReadElementContentAsStringAsync();
                                break;
                            default:
                                // For unknown elements, clearing the flag lets ReadAsync step into
                                // their children, which is how nested container elements get
                                // searched.
                                moved = false;
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Checks whether a Czech tax id is valid.
        /// </summary>
        public static bool IsValidTaxId(string taxId)
        {
            long icNumber;

            if (
                !string.IsNullOrEmpty(taxId) &&
                taxId.Length == 8 &&
                long.TryParse(taxId, out icNumber)
                )
            {
                int a = 0;
                for (int i = 0; i < 7; i++)
                {
                    // Weights run from 8 for the first digit down to 2 for the seventh.
                    a += (taxId[i] - '0') * (8 - i);
                }

                // For "25596641" the sum is 16+35+30+45+24+18+8 = 176, and 176 % 11 = 0, so the
                // expected check digit is 1, which matches the last digit.
                int checkResult = a % 11;
                int checkValue = taxId[7] - '0';

                switch (checkResult)
                {
                    case 0: return checkValue == 1;
                    case 1: return checkValue == 0;
                    case 10: return checkValue == 1;
                    // E.g. remainder 3 requires check digit 8. Remainders 0 and 10 both map to 1.
                    default: return checkValue == 11 - checkResult;
                }
            }
            return false;
        }

    }

    /// <summary>
    /// Thrown by the lookup when the reply body is empty or blank.
    /// </summary>
    public class ResponseException : Exception
    {
        public ResponseException() { }
        public ResponseException(string message) : base(message) { }
        public ResponseException(string message, Exception inner) : base(message, inner) { }
    }

    public class DeserializeException : Exception
    {
        public DeserializeException() { }
        public DeserializeException(string message) : base(message) { }
        public DeserializeException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Thrown by the lookup when the parsed reply has no id element.
    /// </summary>
    public class CompanyNotExistingException : Exception
    {
        public CompanyNotExistingException() { }
        public CompanyNotExistingException(string message) : base(message) { }
        public CompanyNotExistingException(string message, Exception inner) : base(message, inner) { }
    }

}
