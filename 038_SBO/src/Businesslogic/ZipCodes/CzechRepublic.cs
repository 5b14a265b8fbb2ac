namespace SBO.Businesslogic.ZipCodes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The Czech Republic zipcodes.
    /// </summary>
    public abstract class CzechRepublic
    {
        /// <summary>
        /// The zipcodes.
        /// </summary>
        public static Dictionary<string, string> ZipCodes;

        /// <summary>
        /// Get the city connected to a cipcode
        /// </summary>
        /// <param name="zipCode">Czech format zipcode</param>
        /// <returns>Name of city</returns>
        public static string GetCityFromZipcode(string zipCode)
        {
            Initialize();

            zipCode = zipCode.Trim();
            zipCode = zipCode.ToUpperInvariant();
            zipCode = zipCode.Replace("CZ-", string.Empty);
            zipCode = zipCode.Replace("CZ_", string.Empty);
            zipCode = zipCode.Replace("CZ:", string.Empty);
            zipCode = zipCode.Replace("CZ.", string.Empty);
            zipCode = zipCode.Replace("CZ|", string.Empty);
            zipCode = zipCode.Replace("CZ/", string.Empty);
            zipCode = zipCode.Replace("(", string.Empty);
            zipCode = zipCode.Replace(")", string.Empty);
            zipCode = zipCode.Replace("CZ", string.Empty);

            zipCode = zipCode.Trim();

            return !ZipCodes.ContainsKey(zipCode) ? string.Empty : ZipCodes[zipCode];
        }

        /// <summary>
        /// Get one or more zipcodes that matches a city name
        /// </summary>
        /// <param name="city">City name. Will also match Postal place names. However, will not match extended City names.</param>
        /// <param name="includeLanguageIdentifier">Boolean indicating whether the CZ country code should be imlcudedd with the zipcode</param>
        /// <returns>zipCode with State code CZ or empty string if not match in city or postal place name</returns>
        public static string GetZipCodeFromCity(string city, bool includeLanguageIdentifier)
        {
            Initialize();

            if (ZipCodes.ContainsValue(city))
            {
                foreach (var zipCode in ZipCodes.Keys.Where(key => ZipCodes[key] == city))
                {
                    return includeLanguageIdentifier ? "CZ" + zipCode : zipCode;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Initialize the zipcodes.
        /// </summary>
        private static void Initialize()
        {
            if (ZipCodes != null)
            {
                return;
            }

            //// ZIP CODES
            ZipCodes = new Dictionary<string,string>
            {
                            {
                                        "10000", "Praha 10"
                            },
            
                            {
                                        "10100", "Praha 101"
                            },
            
                            {
                                        "10200", "Praha 102"
                            },
            
                            {
                                        "10300", "Praha 113"
                            },
            
                            {
                                        "10400", "Praha 114"
                            },
            
                            {
                                        "10600", "Praha 106"
                            },
            
                            {
                                        "10700", "Praha 112"
                            },
            
                            {
                                        "10800", "Praha 108"
                            },
            
                            {
                                        "10900", "Praha 111"
                            },
            
                            {
                                        "11000", "Praha 1"
                            },
            
                            {
                                        "11800", "Praha 011"
                            },
            
                            {
                                        "11900", "Praha 012"
                            },
            
                            {
                                        "12000", "Praha 2"
                            },
            
                            {
                                        "12800", "Praha 28"
                            },
            
                            {
                                        "13000", "Praha 3"
                            },
            
                            {
                                        "14000", "Praha 4"
                            },
            
                            {
                                        "14100", "Praha 41"
                            },
            
                            {
                                        "14200", "Praha 411"
                            },
            
                            {
                                        "14300", "Praha 412"
                            },
            
                            {
                                        "14400", "Praha 413"
                            },
            
                            {
                                        "14700", "Praha 47"
                            },
            
                            {
                                        "14800", "Praha 414"
                            },
            
                            {
                                        "14900", "Praha 415"
                            },
            
                            {
                                        "15000", "Praha 5"
                            },
            
                            {
                                        "15200", "Praha 52"
                            },
            
                            {
                                        "15300", "Praha 512"
                            },
            
                            {
                                        "15400", "Praha 514"
                            },
            
                            {
                                        "15500", "Praha 515"
                            },
            
                            {
                                        "15521", "Praha 517"
                            },
            
                            {
                                        "15531", "Praha 511"
                            },
            
                            {
                                        "15600", "Praha 516"
                            },
            
                            {
                                        "15800", "Praha 58"
                            },
            
                            {
                                        "15900", "Praha 59"
                            },
            
                            {
                                        "16000", "Praha 6"
                            },
            
                            {
                                        "16005", "Praha 65"
                            },
            
                            {
                                        "16100", "Praha 614"
                            },
            
                            {
                                        "16200", "Praha 616"
                            },
            
                            {
                                        "16300", "Praha 618"
                            },
            
                            {
                                        "16400", "Praha 619"
                            },
            
                            {
                                        "16500", "Praha 620"
                            },
            
                            {
                                        "16900", "Praha 69"
                            },
            
                            {
                                        "17000", "Praha 7"
                            },
            
                            {
                                        "17100", "Praha 71"
                            },
            
                            {
                                        "18000", "Praha 8"
                            },
            
                            {
                                        "18100", "Praha 81"
                            },
            
                            {
                                        "18200", "Praha 82"
                            },
            
                            {
                                        "18400", "Praha 84"
                            },
            
                            {
                                        "18600", "Praha 86"
                            },
            
                            {
                                        "19000", "Praha 9"
                            },
            
                            {
                                        "19011", "Praha 911"
                            },
            
                            {
                                        "19012", "Praha 912"
                            },
            
                            {
                                        "19014", "Praha 914"
                            },
            
                            {
                                        "19015", "Praha 915"
                            },
            
                            {
                                        "19016", "Praha 916"
                            },
            
                            {
                                        "19017", "Praha 917"
                            },
            
                            {
                                        "19300", "Praha 913"
                            },
            
                            {
                                        "19600", "Praha 96"
                            },
            
                            {
                                        "19700", "Praha 97"
                            },
            
                            {
                                        "19800", "Praha 98"
                            },
            
                            {
                                        "19900", "Praha 99"
                            },
            
                            {
                                        "25001", "Brandýs nad Labem-Stará Boleslav 1"
                            },
            
                            {
                                        "25063", "Mratín"
                            },
            
                            {
                                        "25064", "Mešice u Prahy"
                            },
            
                            {
                                        "25065", "Líbeznice"
                            },
            
                            {
                                        "25066", "Zdiby"
                            },
            
                            {
                                        "25067", "Klecany"
                            },
            
                            {
                                        "25068", "Rež"
                            },
            
                            {
                                        "25069", "Vodochody"
                            },
            
                            {
                                        "25070", "Odolena Voda"
                            },
            
                            {
                                        "25072", "Kojetice u Prahy"
                            },
            
                            {
                                        "25073", "Jenštejn"
                            },
            
                            {
                                        "25074", "Výdejní místo Radonice"
                            },
            
                            {
                                        "25075", "Káraný"
                            },
            
                            {
                                        "25081", "Nehvizdy"
                            },
            
                            {
                                        "25082", "Úvaly"
                            },
            
                            {
                                        "25083", "Škvorec"
                            },
            
                            {
                                        "25084", "Sibrina"
                            },
            
                            {
                                        "25087", "Mochov"
                            },
            
                            {
                                        "25088", "Celákovice"
                            },
            
                            {
                                        "25089", "Lázne Toušen"
                            },
            
                            {
                                        "25090", "Jirny"
                            },
            
                            {
                                        "25091", "Zelenec v Cechách"
                            },
            
                            {
                                        "25092", "Šestajovice"
                            },
            
                            {
                                        "25101", "Rícany u Prahy"
                            },
            
                            {
                                        "25162", "Mukarov"
                            },
            
                            {
                                        "25163", "Strancice"
                            },
            
                            {
                                        "25164", "Mnichovice"
                            },
            
                            {
                                        "25165", "Ondrejov"
                            },
            
                            {
                                        "25166", "Senohraby"
                            },
            
                            {
                                        "25167", "Pyšely"
                            },
            
                            {
                                        "25168", "Kamenice"
                            },
            
                            {
                                        "25169", "Velké Popovice"
                            },
            
                            {
                                        "25170", "Dobrejovice"
                            },
            
                            {
                                        "25202", "Jílovište"
                            },
            
                            {
                                        "25203", "Ritka"
                            },
            
                            {
                                        "25204", "Cisovice"
                            },
            
                            {
                                        "25205", "Hvozdnice"
                            },
            
                            {
                                        "25206", "Davle"
                            },
            
                            {
                                        "25207", "Štechovice"
                            },
            
                            {
                                        "25208", "Slapy nad Vltavou"
                            },
            
                            {
                                        "25209", "Hradištko"
                            },
            
                            {
                                        "25210", "Mníšek pod Brdy"
                            },
            
                            {
                                        "25216", "Nucice"
                            },
            
                            {
                                        "25217", "Tachlovice"
                            },
            
                            {
                                        "25218", "Úhonice"
                            },
            
                            {
                                        "25219", "Rudná u Prahy"
                            },
            
                            {
                                        "25225", "Jinocany"
                            },
            
                            {
                                        "25226", "Trebotov"
                            },
            
                            {
                                        "25228", "Cernošice"
                            },
            
                            {
                                        "25229", "Dobrichovice"
                            },
            
                            {
                                        "25230", "Revnice"
                            },
            
                            {
                                        "25231", "Všenory"
                            },
            
                            {
                                        "25241", "Dolní Brežany"
                            },
            
                            {
                                        "25242", "Jesenice u Prahy"
                            },
            
                            {
                                        "25243", "Pruhonice"
                            },
            
                            {
                                        "25244", "Psáry"
                            },
            
                            {
                                        "25245", "Zvole u Prahy"
                            },
            
                            {
                                        "25246", "Vrané nad Vltavou"
                            },
            
                            {
                                        "25261", "Jenec"
                            },
            
                            {
                                        "25262", "Horomerice"
                            },
            
                            {
                                        "25263", "Roztoky u Prahy"
                            },
            
                            {
                                        "25264", "Velké Prílepy"
                            },
            
                            {
                                        "25265", "Tursko"
                            },
            
                            {
                                        "25266", "Libcice nad Vltavou"
                            },
            
                            {
                                        "25267", "Tuchomerice"
                            },
            
                            {
                                        "25268", "Stredokluky"
                            },
            
                            {
                                        "25281", "Petrov u Prahy"
                            },
            
                            {
                                        "25282", "Kamenný Prívoz"
                            },
            
                            {
                                        "25301", "Hostivice"
                            },
            
                            {
                                        "25401", "Jílové u Prahy"
                            },
            
                            {
                                        "25601", "Benešov u Prahy"
                            },
            
                            {
                                        "25701", "Postupice"
                            },
            
                            {
                                        "25702", "Popovice"
                            },
            
                            {
                                        "25703", "Jankov"
                            },
            
                            {
                                        "25705", "Zvestov"
                            },
            
                            {
                                        "25706", "Lounovice pod Blaníkem"
                            },
            
                            {
                                        "25708", "Naceradec"
                            },
            
                            {
                                        "25709", "Pravonín"
                            },
            
                            {
                                        "25721", "Porící nad Sázavou"
                            },
            
                            {
                                        "25722", "Cercany"
                            },
            
                            {
                                        "25723", "Prestavlky u Cercan"
                            },
            
                            {
                                        "25724", "Chocerady"
                            },
            
                            {
                                        "25726", "Divišov"
                            },
            
                            {
                                        "25728", "Chotýšany"
                            },
            
                            {
                                        "25741", "Týnec nad Sázavou"
                            },
            
                            {
                                        "25742", "Krhanice"
                            },
            
                            {
                                        "25744", "Netvorice"
                            },
            
                            {
                                        "25751", "Bystrice u Benešova"
                            },
            
                            {
                                        "25753", "Vrchotovy Janovice"
                            },
            
                            {
                                        "25754", "Vojkov"
                            },
            
                            {
                                        "25755", "Maršovice"
                            },
            
                            {
                                        "25756", "Neveklov"
                            },
            
                            {
                                        "25762", "Kladruby u Vlašimi"
                            },
            
                            {
                                        "25763", "Trhový Štepánov"
                            },
            
                            {
                                        "25764", "Zdislavice"
                            },
            
                            {
                                        "25765", "Cechtice"
                            },
            
                            {
                                        "25766", "Krivsoudov"
                            },
            
                            {
                                        "25768", "Dolní Kralovice"
                            },
            
                            {
                                        "25771", "Soutice"
                            },
            
                            {
                                        "25786", "Milicín"
                            },
            
                            {
                                        "25787", "Strezimír"
                            },
            
                            {
                                        "25788", "Cervený Újezd u Votic"
                            },
            
                            {
                                        "25789", "Hermanicky"
                            },
            
                            {
                                        "25790", "Smilkov"
                            },
            
                            {
                                        "25791", "Sedlec-Prcice 1"
                            },
            
                            {
                                        "25792", "Sedlec-Prcice 2"
                            },
            
                            {
                                        "25801", "Vlašim"
                            },
            
                            {
                                        "25901", "Votice"
                            },
            
                            {
                                        "26101", "Príbram 1"
                            },
            
                            {
                                        "26202", "Stará Hut u Dobríše"
                            },
            
                            {
                                        "26203", "Nový Knín"
                            },
            
                            {
                                        "26204", "Nová Ves pod Pleší"
                            },
            
                            {
                                        "26205", "Velká Lecice"
                            },
            
                            {
                                        "26206", "Korkyne"
                            },
            
                            {
                                        "26211", "Rosovice"
                            },
            
                            {
                                        "26212", "Oborište"
                            },
            
                            {
                                        "26213", "Necín"
                            },
            
                            {
                                        "26214", "Hrimeždice"
                            },
            
                            {
                                        "26215", "Borotice"
                            },
            
                            {
                                        "26221", "Obecnice"
                            },
            
                            {
                                        "26222", "Hluboš"
                            },
            
                            {
                                        "26223", "Jince"
                            },
            
                            {
                                        "26225", "Picín"
                            },
            
                            {
                                        "26231", "Milín"
                            },
            
                            {
                                        "26232", "Pecice"
                            },
            
                            {
                                        "26241", "Bohutín"
                            },
            
                            {
                                        "26242", "Rožmitál pod Tremšínem"
                            },
            
                            {
                                        "26243", "Vešín"
                            },
            
                            {
                                        "26244", "Hvoždany"
                            },
            
                            {
                                        "26251", "Dublovice"
                            },
            
                            {
                                        "26252", "Vysoký Chlumec"
                            },
            
                            {
                                        "26255", "Petrovice u Sedlcan"
                            },
            
                            {
                                        "26256", "Krásná Hora nad Vltavou"
                            },
            
                            {
                                        "26261", "Višnová u Príbrame"
                            },
            
                            {
                                        "26262", "Dolní Hbity"
                            },
            
                            {
                                        "26263", "Kamýk nad Vltavou"
                            },
            
                            {
                                        "26272", "Breznice"
                            },
            
                            {
                                        "26281", "Tochovice"
                            },
            
                            {
                                        "26284", "Zalužany"
                            },
            
                            {
                                        "26285", "Drahenice"
                            },
            
                            {
                                        "26291", "Kosova Hora"
                            },
            
                            {
                                        "26293", "Nalžovice"
                            },
            
                            {
                                        "26301", "Dobríš"
                            },
            
                            {
                                        "26401", "Sedlcany"
                            },
            
                            {
                                        "26601", "Beroun 1"
                            },
            
                            {
                                        "26701", "Králuv Dvur u Berouna"
                            },
            
                            {
                                        "26703", "Hudlice"
                            },
            
                            {
                                        "26705", "Nižbor"
                            },
            
                            {
                                        "26706", "Hýskov"
                            },
            
                            {
                                        "26707", "Chynava"
                            },
            
                            {
                                        "26711", "Vráž u Berouna"
                            },
            
                            {
                                        "26712", "Lodenice u Berouna"
                            },
            
                            {
                                        "26716", "Vysoký Újezd u Berouna"
                            },
            
                            {
                                        "26717", "Morina"
                            },
            
                            {
                                        "26718", "Karlštejn"
                            },
            
                            {
                                        "26721", "Tman"
                            },
            
                            {
                                        "26722", "Suchomasty"
                            },
            
                            {
                                        "26723", "Lochovice"
                            },
            
                            {
                                        "26724", "Hostomice pod Brdy"
                            },
            
                            {
                                        "26725", "Osov"
                            },
            
                            {
                                        "26726", "Všeradice"
                            },
            
                            {
                                        "26727", "Liten"
                            },
            
                            {
                                        "26728", "Svinare"
                            },
            
                            {
                                        "26729", "Zadní Treban"
                            },
            
                            {
                                        "26741", "Kublov"
                            },
            
                            {
                                        "26742", "Broumy"
                            },
            
                            {
                                        "26743", "Bzová u Horovic"
                            },
            
                            {
                                        "26751", "Zdice"
                            },
            
                            {
                                        "26753", "Žebrák"
                            },
            
                            {
                                        "26754", "Praskolesy"
                            },
            
                            {
                                        "26761", "Cerhovice"
                            },
            
                            {
                                        "26762", "Komárov u Horovic"
                            },
            
                            {
                                        "26763", "Zajecov"
                            },
            
                            {
                                        "26764", "Olešná u Horovic"
                            },
            
                            {
                                        "26801", "Horovice"
                            },
            
                            {
                                        "26901", "Rakovník 1"
                            },
            
                            {
                                        "27001", "Kneževes u Rakovníka"
                            },
            
                            {
                                        "27002", "Kolešovice"
                            },
            
                            {
                                        "27004", "Horesedly"
                            },
            
                            {
                                        "27006", "Kounov u Rakovníka"
                            },
            
                            {
                                        "27007", "Mutejovice"
                            },
            
                            {
                                        "27008", "Hredle"
                            },
            
                            {
                                        "27009", "Krupá"
                            },
            
                            {
                                        "27021", "Pavlíkov"
                            },
            
                            {
                                        "27023", "Krivoklát"
                            },
            
                            {
                                        "27024", "Zbecno"
                            },
            
                            {
                                        "27031", "Senomaty"
                            },
            
                            {
                                        "27032", "Orácov"
                            },
            
                            {
                                        "27033", "Jesenice u Rakovníka"
                            },
            
                            {
                                        "27034", "Cistá u Rakovníka"
                            },
            
                            {
                                        "27035", "Petrovice u Rakovníka"
                            },
            
                            {
                                        "27036", "Lubná u Rakovníka"
                            },
            
                            {
                                        "27041", "Slabce"
                            },
            
                            {
                                        "27042", "Skryje u Rakovníka"
                            },
            
                            {
                                        "27051", "Lužná v Cechách"
                            },
            
                            {
                                        "27052", "Lišany u Rakovníka"
                            },
            
                            {
                                        "27053", "Krušovice"
                            },
            
                            {
                                        "27054", "Revnicov"
                            },
            
                            {
                                        "27055", "Pochvalov"
                            },
            
                            {
                                        "27061", "Lány"
                            },
            
                            {
                                        "27062", "Rynholec"
                            },
            
                            {
                                        "27064", "Mšec"
                            },
            
                            {
                                        "27065", "Srbec"
                            },
            
                            {
                                        "27101", "Nové Strašecí"
                            },
            
                            {
                                        "27201", "Kladno 1"
                            },
            
                            {
                                        "27203", "Kladno 3"
                            },
            
                            {
                                        "27204", "Kladno 4"
                            },
            
                            {
                                        "27206", "Kladno 6"
                            },
            
                            {
                                        "27301", "Kamenné Žehrovice"
                            },
            
                            {
                                        "27302", "Tuchlovice"
                            },
            
                            {
                                        "27303", "Stochov"
                            },
            
                            {
                                        "27304", "Kacice"
                            },
            
                            {
                                        "27305", "Smecno"
                            },
            
                            {
                                        "27306", "Libušín"
                            },
            
                            {
                                        "27307", "Vinarice u Kladna"
                            },
            
                            {
                                        "27308", "Pchery"
                            },
            
                            {
                                        "27309", "Kladno 7"
                            },
            
                            {
                                        "27321", "Hobšovice"
                            },
            
                            {
                                        "27322", "Hospozín"
                            },
            
                            {
                                        "27323", "Cernuc"
                            },
            
                            {
                                        "27324", "Velvary"
                            },
            
                            {
                                        "27325", "Zvoleneves"
                            },
            
                            {
                                        "27326", "Olovnice"
                            },
            
                            {
                                        "27327", "Otvovice"
                            },
            
                            {
                                        "27328", "Zákolany"
                            },
            
                            {
                                        "27329", "Kolec"
                            },
            
                            {
                                        "27341", "Brandýsek"
                            },
            
                            {
                                        "27342", "Stehelceves"
                            },
            
                            {
                                        "27343", "Buštehrad"
                            },
            
                            {
                                        "27345", "Hrebec"
                            },
            
                            {
                                        "27351", "Unhošt"
                            },
            
                            {
                                        "27353", "Hostoun u Prahy"
                            },
            
                            {
                                        "27354", "Lidice"
                            },
            
                            {
                                        "27361", "Velká Dobrá"
                            },
            
                            {
                                        "27362", "Družec"
                            },
            
                            {
                                        "27363", "Bratronice"
                            },
            
                            {
                                        "27364", "Doksy u Kladna"
                            },
            
                            {
                                        "27371", "Zlonice"
                            },
            
                            {
                                        "27372", "Výdejní místo Šlapanice"
                            },
            
                            {
                                        "27373", "Vraný u Slaného"
                            },
            
                            {
                                        "27374", "Klobuky v Cechách"
                            },
            
                            {
                                        "27375", "Trebíz"
                            },
            
                            {
                                        "27376", "Pozden"
                            },
            
                            {
                                        "27377", "Malíkovice"
                            },
            
                            {
                                        "27378", "Risuty"
                            },
            
                            {
                                        "27379", "Turany u Slaného"
                            },
            
                            {
                                        "27401", "Slaný 1"
                            },
            
                            {
                                        "27601", "Melník 1"
                            },
            
                            {
                                        "27701", "Dolní Berkovice"
                            },
            
                            {
                                        "27703", "Horní Pocaply"
                            },
            
                            {
                                        "27704", "Cítov"
                            },
            
                            {
                                        "27705", "Spomyšl"
                            },
            
                            {
                                        "27706", "Lužec nad Vltavou"
                            },
            
                            {
                                        "27707", "Vranany"
                            },
            
                            {
                                        "27708", "Ledcice"
                            },
            
                            {
                                        "27711", "Neratovice"
                            },
            
                            {
                                        "27713", "Kostelec nad Labem"
                            },
            
                            {
                                        "27714", "Drísy"
                            },
            
                            {
                                        "27715", "Tišice"
                            },
            
                            {
                                        "27716", "Všetaty"
                            },
            
                            {
                                        "27721", "Libechov"
                            },
            
                            {
                                        "27723", "Kokorín"
                            },
            
                            {
                                        "27724", "Vysoká u Melníka"
                            },
            
                            {
                                        "27731", "Velký Borek"
                            },
            
                            {
                                        "27732", "Byšice"
                            },
            
                            {
                                        "27733", "Repín"
                            },
            
                            {
                                        "27734", "Nebužely"
                            },
            
                            {
                                        "27735", "Mšeno u Melníka"
                            },
            
                            {
                                        "27736", "Lobec"
                            },
            
                            {
                                        "27737", "Chorušice"
                            },
            
                            {
                                        "27738", "Melnické Vtelno"
                            },
            
                            {
                                        "27741", "Kly"
                            },
            
                            {
                                        "27742", "Obríství"
                            },
            
                            {
                                        "27743", "Chlumín"
                            },
            
                            {
                                        "27744", "Vojkovice u Kralup nad Vltavou"
                            },
            
                            {
                                        "27745", "Úžice u Kralup nad Vltavou"
                            },
            
                            {
                                        "27746", "Veltrusy"
                            },
            
                            {
                                        "27751", "Nelahozeves"
                            },
            
                            {
                                        "27752", "Nová Ves u Melníka"
                            },
            
                            {
                                        "27801", "Kralupy nad Vltavou 1"
                            },
            
                            {
                                        "28002", "Kolín 2"
                            },
            
                            {
                                        "28101", "Velim"
                            },
            
                            {
                                        "28102", "Cerhenice"
                            },
            
                            {
                                        "28103", "Radim u Kolína"
                            },
            
                            {
                                        "28104", "Planany"
                            },
            
                            {
                                        "28106", "Vitice"
                            },
            
                            {
                                        "28107", "Svojšice u Kolína"
                            },
            
                            {
                                        "28121", "Cervené Pecky"
                            },
            
                            {
                                        "28123", "Starý Kolín"
                            },
            
                            {
                                        "28125", "Konárovice"
                            },
            
                            {
                                        "28126", "Týnec nad Labem"
                            },
            
                            {
                                        "28127", "Krakovany v Cechách"
                            },
            
                            {
                                        "28128", "Radovesnice"
                            },
            
                            {
                                        "28129", "Žiželice nad Cidlinou"
                            },
            
                            {
                                        "28130", "Ohare"
                            },
            
                            {
                                        "28141", "Ratbor"
                            },
            
                            {
                                        "28143", "Becváry"
                            },
            
                            {
                                        "28144", "Zásmuky"
                            },
            
                            {
                                        "28146", "Horní Kruty"
                            },
            
                            {
                                        "28151", "Velký Osek"
                            },
            
                            {
                                        "28161", "Kourim"
                            },
            
                            {
                                        "28162", "Oleška u Ceského Brodu"
                            },
            
                            {
                                        "28163", "Kostelec nad Cernými Lesy"
                            },
            
                            {
                                        "28166", "Jevany"
                            },
            
                            {
                                        "28167", "Stríbrná Skalice"
                            },
            
                            {
                                        "28171", "Rostoklaty"
                            },
            
                            {
                                        "28201", "Ceský Brod"
                            },
            
                            {
                                        "28401", "Kutná Hora 1"
                            },
            
                            {
                                        "28403", "Kutná Hora 3"
                            },
            
                            {
                                        "28404", "Kutná Hora 4"
                            },
            
                            {
                                        "28501", "Miskovice u Kutné Hory"
                            },
            
                            {
                                        "28502", "Suchdol u Kutné Hory"
                            },
            
                            {
                                        "28504", "Uhlírské Janovice"
                            },
            
                            {
                                        "28506", "Sázava"
                            },
            
                            {
                                        "28507", "Rataje nad Sázavou"
                            },
            
                            {
                                        "28509", "Kácov"
                            },
            
                            {
                                        "28510", "Cestín"
                            },
            
                            {
                                        "28511", "Nepomerice"
                            },
            
                            {
                                        "28521", "Zbraslavice"
                            },
            
                            {
                                        "28522", "Zruc nad Sázavou 1"
                            },
            
                            {
                                        "28523", "Vlastejovice"
                            },
            
                            {
                                        "28525", "Bohdanec u Zbraslavic"
                            },
            
                            {
                                        "28531", "Nové Dvory u Kutné Hory"
                            },
            
                            {
                                        "28532", "Hlízov"
                            },
            
                            {
                                        "28533", "Církvice u Kutné Hory"
                            },
            
                            {
                                        "28541", "Malešov"
                            },
            
                            {
                                        "28542", "Cervené Janovice"
                            },
            
                            {
                                        "28543", "Pabenice"
                            },
            
                            {
                                        "28545", "Kluky u Kutné Hory"
                            },
            
                            {
                                        "28546", "Úmonín"
                            },
            
                            {
                                        "28547", "Kresetice"
                            },
            
                            {
                                        "28561", "Žleby"
                            },
            
                            {
                                        "28562", "Hostovlice u Cáslave"
                            },
            
                            {
                                        "28563", "Tupadly"
                            },
            
                            {
                                        "28564", "Vlkanec"
                            },
            
                            {
                                        "28565", "Zbýšov v Cechách"
                            },
            
                            {
                                        "28571", "Vrdy"
                            },
            
                            {
                                        "28572", "Bílé Podolí"
                            },
            
                            {
                                        "28573", "Horušice"
                            },
            
                            {
                                        "28574", "Záborí nad Labem"
                            },
            
                            {
                                        "28575", "Žehušice"
                            },
            
                            {
                                        "28576", "Chotusice"
                            },
            
                            {
                                        "28601", "Cáslav"
                            },
            
                            {
                                        "28802", "Nymburk 2"
                            },
            
                            {
                                        "28901", "Dymokury"
                            },
            
                            {
                                        "28902", "Knežice u Mestce Králové"
                            },
            
                            {
                                        "28903", "Mestec Králové"
                            },
            
                            {
                                        "28904", "Opocnice"
                            },
            
                            {
                                        "28905", "Žehun"
                            },
            
                            {
                                        "28906", "Sány"
                            },
            
                            {
                                        "28907", "Libice nad Cidlinou"
                            },
            
                            {
                                        "28908", "Berunice"
                            },
            
                            {
                                        "28911", "Pecky"
                            },
            
                            {
                                        "28912", "Sadská"
                            },
            
                            {
                                        "28913", "Zverínek"
                            },
            
                            {
                                        "28914", "Porícany"
                            },
            
                            {
                                        "28915", "Kounice"
                            },
            
                            {
                                        "28916", "Prerov nad Labem"
                            },
            
                            {
                                        "28917", "Semice"
                            },
            
                            {
                                        "28921", "Kostomlaty nad Labem"
                            },
            
                            {
                                        "28922", "Lysá nad Labem"
                            },
            
                            {
                                        "28923", "Milovice nad Labem 1"
                            },
            
                            {
                                        "28924", "Milovice nad Labem 3"
                            },
            
                            {
                                        "28925", "Straky"
                            },
            
                            {
                                        "28926", "Stará Lysá"
                            },
            
                            {
                                        "28931", "Bobnice"
                            },
            
                            {
                                        "28932", "Oskorínek"
                            },
            
                            {
                                        "28933", "Krinec"
                            },
            
                            {
                                        "28934", "Roždalovice"
                            },
            
                            {
                                        "28935", "Košík"
                            },
            
                            {
                                        "28936", "Mcely"
                            },
            
                            {
                                        "28937", "Loucen"
                            },
            
                            {
                                        "28941", "Pnov"
                            },
            
                            {
                                        "29001", "Podebrady"
                            },
            
                            {
                                        "29301", "Mladá Boleslav 1"
                            },
            
                            {
                                        "29306", "Kosmonosy"
                            },
            
                            {
                                        "29307", "Josefuv Dul u Mladé Boleslave"
                            },
            
                            {
                                        "29401", "Bakov nad Jizerou"
                            },
            
                            {
                                        "29402", "Knežmost"
                            },
            
                            {
                                        "29403", "Obruby"
                            },
            
                            {
                                        "29404", "Dolní Bousov"
                            },
            
                            {
                                        "29405", "Dlouhá Lhota u Mladé Boleslave"
                            },
            
                            {
                                        "29406", "Brezno u Mladé Boleslave"
                            },
            
                            {
                                        "29411", "Loukov u Mnichova Hradište"
                            },
            
                            {
                                        "29412", "Ždár u Mnichova Hradište"
                            },
            
                            {
                                        "29413", "Mohelnice nad Jizerou"
                            },
            
                            {
                                        "29414", "Jivina u Mnichova Hradište"
                            },
            
                            {
                                        "29415", "Klášter Hradište nad Jizerou"
                            },
            
                            {
                                        "29421", "Belá pod Bezdezem"
                            },
            
                            {
                                        "29423", "Cistá u Mladé Boleslave"
                            },
            
                            {
                                        "29424", "Brezovice u Mladé Boleslave"
                            },
            
                            {
                                        "29425", "Katusice"
                            },
            
                            {
                                        "29426", "Skalsko"
                            },
            
                            {
                                        "29427", "Velké Všelisy"
                            },
            
                            {
                                        "29428", "Chotetov"
                            },
            
                            {
                                        "29429", "Bezno"
                            },
            
                            {
                                        "29430", "Dolní Cetno"
                            },
            
                            {
                                        "29431", "Krnsko"
                            },
            
                            {
                                        "29441", "Dobrovice"
                            },
            
                            {
                                        "29442", "Luštenice"
                            },
            
                            {
                                        "29443", "Cachovice u Mladé Boleslave"
                            },
            
                            {
                                        "29445", "Jabkenice"
                            },
            
                            {
                                        "29446", "Semcice"
                            },
            
                            {
                                        "29447", "Ledce u Mladé Boleslavi"
                            },
            
                            {
                                        "29448", "Domousnice"
                            },
            
                            {
                                        "29471", "Benátky nad Jizerou 1"
                            },
            
                            {
                                        "29473", "Brodce nad Jizerou"
                            },
            
                            {
                                        "29474", "Predmerice nad Jizerou"
                            },
            
                            {
                                        "29475", "Sojovice"
                            },
            
                            {
                                        "29476", "Kostelní Hlavno"
                            },
            
                            {
                                        "29477", "Meceríž"
                            },
            
                            {
                                        "29478", "Dolní Slivno"
                            },
            
                            {
                                        "29479", "Kropácova Vrutice"
                            },
            
                            {
                                        "29501", "Mnichovo Hradište"
                            },
            
                            {
                                        "30100", "Plzen 1"
                            },
            
                            {
                                        "31200", "Plzen 12"
                            },
            
                            {
                                        "31600", "Plzen 16"
                            },
            
                            {
                                        "31800", "Plzen 18"
                            },
            
                            {
                                        "32000", "Plzen 20"
                            },
            
                            {
                                        "32100", "Plzen 21"
                            },
            
                            {
                                        "32200", "Plzen 22"
                            },
            
                            {
                                        "32300", "Plzen 23"
                            },
            
                            {
                                        "32600", "Plzen 26"
                            },
            
                            {
                                        "33001", "Kyšice"
                            },
            
                            {
                                        "33002", "Dýšina"
                            },
            
                            {
                                        "33003", "Chrást u Plzne"
                            },
            
                            {
                                        "33005", "Dobríc"
                            },
            
                            {
                                        "33007", "Druztová"
                            },
            
                            {
                                        "33008", "Zruc-Senec"
                            },
            
                            {
                                        "33011", "Tremošná"
                            },
            
                            {
                                        "33012", "Horní Bríza"
                            },
            
                            {
                                        "33013", "Trnová u Plzne"
                            },
            
                            {
                                        "33014", "Ledce u Plzne"
                            },
            
                            {
                                        "33016", "Všeruby u Plzne"
                            },
            
                            {
                                        "33017", "Chotíkov"
                            },
            
                            {
                                        "33021", "Líne"
                            },
            
                            {
                                        "33022", "Zbuch"
                            },
            
                            {
                                        "33023", "Nýrany"
                            },
            
                            {
                                        "33024", "Hermanova Hut"
                            },
            
                            {
                                        "33025", "Blatnice u Plzne"
                            },
            
                            {
                                        "33026", "Tlucná"
                            },
            
                            {
                                        "33027", "Vejprnice"
                            },
            
                            {
                                        "33032", "Kozolupy"
                            },
            
                            {
                                        "33033", "Mesto Touškov"
                            },
            
                            {
                                        "33035", "Líštany"
                            },
            
                            {
                                        "33036", "Pernarec"
                            },
            
                            {
                                        "33038", "Únešov"
                            },
            
                            {
                                        "33040", "Úterý"
                            },
            
                            {
                                        "33041", "Bezverov"
                            },
            
                            {
                                        "33101", "Plasy"
                            },
            
                            {
                                        "33141", "Kralovice"
                            },
            
                            {
                                        "33144", "Kožlany"
                            },
            
                            {
                                        "33151", "Kaznejov"
                            },
            
                            {
                                        "33152", "Dolní Belá"
                            },
            
                            {
                                        "33162", "Manetín"
                            },
            
                            {
                                        "33163", "Nectiny"
                            },
            
                            {
                                        "33165", "Žihle"
                            },
            
                            {
                                        "33201", "Tymákov"
                            },
            
                            {
                                        "33202", "Starý Plzenec"
                            },
            
                            {
                                        "33203", "Štáhlavy"
                            },
            
                            {
                                        "33204", "Nezvestice"
                            },
            
                            {
                                        "33205", "Chválenice"
                            },
            
                            {
                                        "33207", "Strížovice u Plzne"
                            },
            
                            {
                                        "33209", "Štenovice"
                            },
            
                            {
                                        "33211", "Hradec u Stoda"
                            },
            
                            {
                                        "33214", "Chotešov"
                            },
            
                            {
                                        "33301", "Stod"
                            },
            
                            {
                                        "33401", "Preštice"
                            },
            
                            {
                                        "33441", "Dobrany"
                            },
            
                            {
                                        "33442", "Chlumcany u Preštic"
                            },
            
                            {
                                        "33443", "Dnešice"
                            },
            
                            {
                                        "33444", "Dolní Lukavice"
                            },
            
                            {
                                        "33452", "Merklín u Preštic"
                            },
            
                            {
                                        "33453", "Roupov"
                            },
            
                            {
                                        "33454", "Lužany u Preštic"
                            },
            
                            {
                                        "33455", "Horšice"
                            },
            
                            {
                                        "33501", "Nepomuk 1"
                            },
            
                            {
                                        "33503", "Nepomuk 3"
                            },
            
                            {
                                        "33541", "Vrcen"
                            },
            
                            {
                                        "33543", "Dožice"
                            },
            
                            {
                                        "33544", "Kasejovice"
                            },
            
                            {
                                        "33546", "Oselce"
                            },
            
                            {
                                        "33547", "Nekvasovy"
                            },
            
                            {
                                        "33551", "Mecholupy u Blovic"
                            },
            
                            {
                                        "33554", "Žinkovy"
                            },
            
                            {
                                        "33555", "Neurazy"
                            },
            
                            {
                                        "33561", "Spálené Porící"
                            },
            
                            {
                                        "33563", "Nové Mitrovice"
                            },
            
                            {
                                        "33564", "Cížkov u Blovic"
                            },
            
                            {
                                        "33601", "Blovice"
                            },
            
                            {
                                        "33701", "Rokycany 1"
                            },
            
                            {
                                        "33801", "Holoubkov"
                            },
            
                            {
                                        "33805", "Mýto v Cechách"
                            },
            
                            {
                                        "33806", "Cheznovice"
                            },
            
                            {
                                        "33808", "Zbiroh"
                            },
            
                            {
                                        "33821", "Osek u Rokycan"
                            },
            
                            {
                                        "33822", "Volduchy"
                            },
            
                            {
                                        "33824", "Brasy 1"
                            },
            
                            {
                                        "33828", "Radnice u Rokycan"
                            },
            
                            {
                                        "33841", "Klabava"
                            },
            
                            {
                                        "33842", "Hrádek u Rokycan"
                            },
            
                            {
                                        "33843", "Mirošov 1"
                            },
            
                            {
                                        "33844", "Dobrív"
                            },
            
                            {
                                        "33845", "Strašice"
                            },
            
                            {
                                        "33901", "Klatovy 1"
                            },
            
                            {
                                        "34004", "Železná Ruda"
                            },
            
                            {
                                        "34012", "Švihov"
                            },
            
                            {
                                        "34021", "Janovice nad Úhlavou"
                            },
            
                            {
                                        "34022", "Nýrsko"
                            },
            
                            {
                                        "34034", "Plánice"
                            },
            
                            {
                                        "34101", "Horaždovice"
                            },
            
                            {
                                        "34141", "Hrádek u Sušice"
                            },
            
                            {
                                        "34142", "Kolinec"
                            },
            
                            {
                                        "34151", "Velký Bor"
                            },
            
                            {
                                        "34192", "Kašperské Hory"
                            },
            
                            {
                                        "34201", "Sušice 1"
                            },
            
                            {
                                        "34401", "Domažlice 1"
                            },
            
                            {
                                        "34501", "Mrákov"
                            },
            
                            {
                                        "34502", "Kout na Šumave"
                            },
            
                            {
                                        "34506", "Kdyne"
                            },
            
                            {
                                        "34507", "Všeruby u Kdyne"
                            },
            
                            {
                                        "34509", "Pocinovice"
                            },
            
                            {
                                        "34521", "Meclov"
                            },
            
                            {
                                        "34522", "Pobežovice"
                            },
            
                            {
                                        "34525", "Hostoun u Horšovského Týna"
                            },
            
                            {
                                        "34526", "Belá nad Radbuzou"
                            },
            
                            {
                                        "34532", "Ceská Kubice"
                            },
            
                            {
                                        "34533", "Trhanov"
                            },
            
                            {
                                        "34534", "Klencí pod Cerchovem"
                            },
            
                            {
                                        "34535", "Postrekov"
                            },
            
                            {
                                        "34543", "Kolovec"
                            },
            
                            {
                                        "34545", "Blížejov"
                            },
            
                            {
                                        "34553", "Mírkov"
                            },
            
                            {
                                        "34561", "Stankov"
                            },
            
                            {
                                        "34562", "Holýšov"
                            },
            
                            {
                                        "34601", "Horšovský Týn"
                            },
            
                            {
                                        "34701", "Tachov 1"
                            },
            
                            {
                                        "34801", "Staré Sedlište"
                            },
            
                            {
                                        "34802", "Bor u Tachova"
                            },
            
                            {
                                        "34806", "Primda"
                            },
            
                            {
                                        "34807", "Rozvadov"
                            },
            
                            {
                                        "34813", "Chodová Planá"
                            },
            
                            {
                                        "34815", "Planá u Mariánských Lázní"
                            },
            
                            {
                                        "34901", "Stríbro"
                            },
            
                            {
                                        "34952", "Konstantinovy Lázne"
                            },
            
                            {
                                        "34953", "Bezdružice"
                            },
            
                            {
                                        "34958", "Cernošín"
                            },
            
                            {
                                        "34961", "Kladruby u Stríbra"
                            },
            
                            {
                                        "34972", "Trpísty"
                            },
            
                            {
                                        "35002", "Cheb 2"
                            },
            
                            {
                                        "35101", "Františkovy Lázne"
                            },
            
                            {
                                        "35124", "Hranice u Aše"
                            },
            
                            {
                                        "35131", "Libá"
                            },
            
                            {
                                        "35132", "Hazlov"
                            },
            
                            {
                                        "35134", "Skalná"
                            },
            
                            {
                                        "35135", "Plesná u Chebu"
                            },
            
                            {
                                        "35137", "Luby u Chebu"
                            },
            
                            {
                                        "35201", "Aš 1"
                            },
            
                            {
                                        "35301", "Mariánské Lázne 1"
                            },
            
                            {
                                        "35491", "Lázne Kynžvart"
                            },
            
                            {
                                        "35493", "Dolní Žandov"
                            },
            
                            {
                                        "35601", "Sokolov 1"
                            },
            
                            {
                                        "35604", "Dolní Rychnov"
                            },
            
                            {
                                        "35701", "Rotava 1"
                            },
            
                            {
                                        "35703", "Svatava"
                            },
            
                            {
                                        "35707", "Oloví"
                            },
            
                            {
                                        "35708", "Krajková"
                            },
            
                            {
                                        "35709", "Habartov"
                            },
            
                            {
                                        "35731", "Horní Slavkov"
                            },
            
                            {
                                        "35733", "Loket"
                            },
            
                            {
                                        "35734", "Nové Sedlo u Lokte"
                            },
            
                            {
                                        "35735", "Chodov u Karlových Var 1"
                            },
            
                            {
                                        "35751", "Kynšperk nad Ohrí"
                            },
            
                            {
                                        "35755", "Bukovany u Sokolova"
                            },
            
                            {
                                        "35801", "Kraslice"
                            },
            
                            {
                                        "36001", "Karlovy Vary 1"
                            },
            
                            {
                                        "36002", "Karlovy Vary 2"
                            },
            
                            {
                                        "36004", "Karlovy Vary 4"
                            },
            
                            {
                                        "36005", "Karlovy Vary 5"
                            },
            
                            {
                                        "36006", "Karlovy Vary 6"
                            },
            
                            {
                                        "36007", "Karlovy Vary 7"
                            },
            
                            {
                                        "36010", "Karlovy Vary 10"
                            },
            
                            {
                                        "36017", "Karlovy Vary 17"
                            },
            
                            {
                                        "36018", "Karlovy Vary 18"
                            },
            
                            {
                                        "36221", "Nejdek 1"
                            },
            
                            {
                                        "36222", "Nejdek 2"
                            },
            
                            {
                                        "36225", "Nová Role"
                            },
            
                            {
                                        "36233", "Hroznetín"
                            },
            
                            {
                                        "36234", "Merklín u Karlových Var"
                            },
            
                            {
                                        "36235", "Abertamy"
                            },
            
                            {
                                        "36236", "Pernink"
                            },
            
                            {
                                        "36251", "Jáchymov"
                            },
            
                            {
                                        "36263", "Dalovice"
                            },
            
                            {
                                        "36272", "Kyselka"
                            },
            
                            {
                                        "36273", "Vojkovice nad Ohrí"
                            },
            
                            {
                                        "36301", "Ostrov nad Ohrí"
                            },
            
                            {
                                        "36401", "Toužim"
                            },
            
                            {
                                        "36452", "Žlutice"
                            },
            
                            {
                                        "36453", "Chyše"
                            },
            
                            {
                                        "36461", "Teplá u Toužime"
                            },
            
                            {
                                        "36464", "Becov nad Teplou"
                            },
            
                            {
                                        "36471", "Bochov"
                            },
            
                            {
                                        "37001", "Ceské Budejovice 1"
                            },
            
                            {
                                        "37004", "Ceské Budejovice 4"
                            },
            
                            {
                                        "37005", "Ceské Budejovice 5"
                            },
            
                            {
                                        "37006", "Ceské Budejovice 6"
                            },
            
                            {
                                        "37007", "Ceské Budejovice 7"
                            },
            
                            {
                                        "37008", "Ceské Budejovice 8"
                            },
            
                            {
                                        "37010", "Ceské Budejovice 10"
                            },
            
                            {
                                        "37011", "Ceské Budejovice 11"
                            },
            
                            {
                                        "37012", "Ceské Budejovice 12"
                            },
            
                            {
                                        "37301", "Temelín"
                            },
            
                            {
                                        "37302", "Neznašov"
                            },
            
                            {
                                        "37304", "Chráštany u Týna nad Vltavou"
                            },
            
                            {
                                        "37311", "Ledenice"
                            },
            
                            {
                                        "37312", "Borovany"
                            },
            
                            {
                                        "37314", "Komarice"
                            },
            
                            {
                                        "37315", "Nová Ves u Ceských Budejovic"
                            },
            
                            {
                                        "37316", "Dobrá Voda u Ceských Budejovic"
                            },
            
                            {
                                        "37321", "Slavce"
                            },
            
                            {
                                        "37322", "Locenice"
                            },
            
                            {
                                        "37323", "Svatý Jan nad Malší"
                            },
            
                            {
                                        "37324", "Rímov"
                            },
            
                            {
                                        "37331", "Olešnice u Ceských Budejovic"
                            },
            
                            {
                                        "37332", "Jílovice u Trhových Svin"
                            },
            
                            {
                                        "37333", "Nové Hrady v jižních Cechách"
                            },
            
                            {
                                        "37335", "Horní Stropnice"
                            },
            
                            {
                                        "37336", "Rychnov u Nových Hradu"
                            },
            
                            {
                                        "37341", "Hluboká nad Vltavou"
                            },
            
                            {
                                        "37343", "Purkarec"
                            },
            
                            {
                                        "37344", "Zliv"
                            },
            
                            {
                                        "37346", "Pištín"
                            },
            
                            {
                                        "37347", "Sedlec u Ceských Budejovic"
                            },
            
                            {
                                        "37348", "Dívcice"
                            },
            
                            {
                                        "37349", "Mydlovary"
                            },
            
                            {
                                        "37350", "Olešník"
                            },
            
                            {
                                        "37351", "Dríten"
                            },
            
                            {
                                        "37361", "Hrdejovice"
                            },
            
                            {
                                        "37362", "Chotýcany u Ceských Budejovic"
                            },
            
                            {
                                        "37363", "Ševetín"
                            },
            
                            {
                                        "37364", "Dynín"
                            },
            
                            {
                                        "37365", "Dolní Bukovsko"
                            },
            
                            {
                                        "37366", "Žimutice"
                            },
            
                            {
                                        "37367", "Borek"
                            },
            
                            {
                                        "37371", "Rudolfov"
                            },
            
                            {
                                        "37372", "Lišov u Ceských Budejovic"
                            },
            
                            {
                                        "37373", "Štepánovice u Ceských Budejovic"
                            },
            
                            {
                                        "37381", "Kamenný Újezd"
                            },
            
                            {
                                        "37382", "Boršov nad Vltavou"
                            },
            
                            {
                                        "37384", "Dubné"
                            },
            
                            {
                                        "37401", "Trhové Sviny"
                            },
            
                            {
                                        "37501", "Týn nad Vltavou 1"
                            },
            
                            {
                                        "37701", "Jindrichuv Hradec 1"
                            },
            
                            {
                                        "37801", "Lásenice"
                            },
            
                            {
                                        "37802", "Stráž nad Nežárkou"
                            },
            
                            {
                                        "37803", "Majdalena"
                            },
            
                            {
                                        "37804", "Chlum u Trebone"
                            },
            
                            {
                                        "37806", "Suchdol nad Lužnicí"
                            },
            
                            {
                                        "37807", "Rapšach"
                            },
            
                            {
                                        "37808", "Dvory nad Lužnicí"
                            },
            
                            {
                                        "37809", "Nová Ves nad Lužnicí"
                            },
            
                            {
                                        "37810", "Ceské Velenice"
                            },
            
                            {
                                        "37816", "Lomnice nad Lužnicí"
                            },
            
                            {
                                        "37817", "Novosedly nad Nežárkou"
                            },
            
                            {
                                        "37818", "Stríbrec"
                            },
            
                            {
                                        "37821", "Kardašova Recice"
                            },
            
                            {
                                        "37824", "Pluhuv Ždár"
                            },
            
                            {
                                        "37825", "Deštná u Jindrichova Hradce"
                            },
            
                            {
                                        "37826", "Lodhérov"
                            },
            
                            {
                                        "37831", "Horní Pena"
                            },
            
                            {
                                        "37832", "Címer"
                            },
            
                            {
                                        "37833", "Nová Bystrice"
                            },
            
                            {
                                        "37841", "Jarošov nad Nežárkou"
                            },
            
                            {
                                        "37842", "Nová Vcelnice"
                            },
            
                            {
                                        "37843", "Výdejní místo Horní Radoun"
                            },
            
                            {
                                        "37846", "Rosec"
                            },
            
                            {
                                        "37852", "Blažejov"
                            },
            
                            {
                                        "37853", "Strmilov"
                            },
            
                            {
                                        "37855", "Popelín"
                            },
            
                            {
                                        "37856", "Studená"
                            },
            
                            {
                                        "37861", "Clunek"
                            },
            
                            {
                                        "37862", "Kunžak"
                            },
            
                            {
                                        "37871", "Staré Hobzí"
                            },
            
                            {
                                        "37872", "Písecné nad Dyjí"
                            },
            
                            {
                                        "37873", "Dešná u Dacic"
                            },
            
                            {
                                        "37881", "Slavonice"
                            },
            
                            {
                                        "37882", "Staré Mesto pod Landštejnem"
                            },
            
                            {
                                        "37883", "Ceský Rudolec"
                            },
            
                            {
                                        "37891", "Budíškovice"
                            },
            
                            {
                                        "37892", "Budec"
                            },
            
                            {
                                        "37901", "Trebon"
                            },
            
                            {
                                        "38001", "Dacice"
                            },
            
                            {
                                        "38101", "Ceský Krumlov 1"
                            },
            
                            {
                                        "38201", "Dolní Trebonín"
                            },
            
                            {
                                        "38202", "Zlatá Koruna"
                            },
            
                            {
                                        "38203", "Kremže"
                            },
            
                            {
                                        "38206", "Brloh"
                            },
            
                            {
                                        "38208", "Chvalšiny"
                            },
            
                            {
                                        "38211", "Vetrní"
                            },
            
                            {
                                        "38216", "Svetlík"
                            },
            
                            {
                                        "38218", "Rožmberk nad Vltavou"
                            },
            
                            {
                                        "38221", "Kájov"
                            },
            
                            {
                                        "38222", "Horice na Šumave"
                            },
            
                            {
                                        "38223", "Cerná v Pošumaví"
                            },
            
                            {
                                        "38226", "Horní Planá"
                            },
            
                            {
                                        "38229", "Boletice u Ceského Krumlova"
                            },
            
                            {
                                        "38232", "Velešín"
                            },
            
                            {
                                        "38241", "Kaplice 1"
                            },
            
                            {
                                        "38242", "Kaplice 2"
                            },
            
                            {
                                        "38272", "Dolní Dvorište"
                            },
            
                            {
                                        "38273", "Vyšší Brod"
                            },
            
                            {
                                        "38276", "Loucovice"
                            },
            
                            {
                                        "38278", "Lipno nad Vltavou"
                            },
            
                            {
                                        "38279", "Frymburk"
                            },
            
                            {
                                        "38281", "Besednice"
                            },
            
                            {
                                        "38282", "Benešov nad Cernou"
                            },
            
                            {
                                        "38283", "Pohorská Ves"
                            },
            
                            {
                                        "38291", "Malonty"
                            },
            
                            {
                                        "38292", "Rožmitál na Šumave"
                            },
            
                            {
                                        "38293", "Horní Dvorište"
                            },
            
                            {
                                        "38301", "Prachatice"
                            },
            
                            {
                                        "38401", "Nebahovy"
                            },
            
                            {
                                        "38402", "Lhenice"
                            },
            
                            {
                                        "38403", "Ktiš"
                            },
            
                            {
                                        "38404", "Chroboly"
                            },
            
                            {
                                        "38411", "Netolice"
                            },
            
                            {
                                        "38421", "Husinec"
                            },
            
                            {
                                        "38422", "Vlachovo Brezí"
                            },
            
                            {
                                        "38425", "Dub u Prachatic"
                            },
            
                            {
                                        "38426", "Strunkovice nad Blanicí"
                            },
            
                            {
                                        "38427", "Vitejovice"
                            },
            
                            {
                                        "38432", "Lažište"
                            },
            
                            {
                                        "38433", "Záblatí u Prachatic"
                            },
            
                            {
                                        "38441", "Zbytiny"
                            },
            
                            {
                                        "38442", "Lenora"
                            },
            
                            {
                                        "38443", "Strážný"
                            },
            
                            {
                                        "38444", "Stožec"
                            },
            
                            {
                                        "38451", "Volary"
                            },
            
                            {
                                        "38462", "Nová Pec"
                            },
            
                            {
                                        "38471", "Šumavské Hoštice"
                            },
            
                            {
                                        "38472", "Zdíkov"
                            },
            
                            {
                                        "38473", "Stachy"
                            },
            
                            {
                                        "38481", "Ckyne"
                            },
            
                            {
                                        "38486", "Vacov"
                            },
            
                            {
                                        "38491", "Horní Vltavice"
                            },
            
                            {
                                        "38492", "Borová Lada"
                            },
            
                            {
                                        "38493", "Kvilda"
                            },
            
                            {
                                        "38501", "Vimperk"
                            },
            
                            {
                                        "38601", "Strakonice 1"
                            },
            
                            {
                                        "38701", "Volyne"
                            },
            
                            {
                                        "38706", "Malenice nad Volynkou"
                            },
            
                            {
                                        "38711", "Katovice"
                            },
            
                            {
                                        "38715", "Strelské Hoštice"
                            },
            
                            {
                                        "38716", "Volenice"
                            },
            
                            {
                                        "38719", "Cestice"
                            },
            
                            {
                                        "38731", "Radomyšl"
                            },
            
                            {
                                        "38732", "Sedlice u Blatné"
                            },
            
                            {
                                        "38733", "Kadov u Blatné"
                            },
            
                            {
                                        "38734", "Záborí u Blatné"
                            },
            
                            {
                                        "38735", "Doubravice u Strakonic"
                            },
            
                            {
                                        "38736", "Mecichov"
                            },
            
                            {
                                        "38737", "Trebohostice"
                            },
            
                            {
                                        "38742", "Lnáre"
                            },
            
                            {
                                        "38743", "Belcice"
                            },
            
                            {
                                        "38751", "Šteken"
                            },
            
                            {
                                        "38752", "Cehnice"
                            },
            
                            {
                                        "38756", "Ceprovice"
                            },
            
                            {
                                        "38771", "Cícenice"
                            },
            
                            {
                                        "38772", "Libejovice"
                            },
            
                            {
                                        "38773", "Bavorov"
                            },
            
                            {
                                        "38775", "Skocice"
                            },
            
                            {
                                        "38801", "Blatná"
                            },
            
                            {
                                        "38901", "Vodnany"
                            },
            
                            {
                                        "39001", "Tábor 1"
                            },
            
                            {
                                        "39002", "Tábor 2"
                            },
            
                            {
                                        "39003", "Tábor 3"
                            },
            
                            {
                                        "39005", "Tábor 5"
                            },
            
                            {
                                        "39101", "Sezimovo Ústí 1"
                            },
            
                            {
                                        "39102", "Sezimovo Ústí 2"
                            },
            
                            {
                                        "39111", "Planá nad Lužnicí"
                            },
            
                            {
                                        "39116", "Myslkovice"
                            },
            
                            {
                                        "39117", "Košice u Sobeslave"
                            },
            
                            {
                                        "39118", "Choustník"
                            },
            
                            {
                                        "39120", "Radenín"
                            },
            
                            {
                                        "39121", "Turovec"
                            },
            
                            {
                                        "39126", "Tucapy u Sobeslave"
                            },
            
                            {
                                        "39127", "Dírná"
                            },
            
                            {
                                        "39131", "Dražice"
                            },
            
                            {
                                        "39132", "Božejovice"
                            },
            
                            {
                                        "39133", "Jistebnice"
                            },
            
                            {
                                        "39135", "Borotín u Tábora"
                            },
            
                            {
                                        "39136", "Sudomerice u Tábora"
                            },
            
                            {
                                        "39137", "Chotoviny"
                            },
            
                            {
                                        "39142", "Ratiborské Hory"
                            },
            
                            {
                                        "39143", "Mladá Vožice"
                            },
            
                            {
                                        "39152", "Smilovy Hory"
                            },
            
                            {
                                        "39153", "Vodice u Tábora"
                            },
            
                            {
                                        "39155", "Chýnov"
                            },
            
                            {
                                        "39156", "Tábor 4"
                            },
            
                            {
                                        "39161", "Oparany"
                            },
            
                            {
                                        "39162", "Stádlec"
                            },
            
                            {
                                        "39165", "Bechyne"
                            },
            
                            {
                                        "39171", "Breznice u Bechyne"
                            },
            
                            {
                                        "39172", "Sudomerice u Bechyne"
                            },
            
                            {
                                        "39173", "Hlavatce"
                            },
            
                            {
                                        "39174", "Želec u Tábora"
                            },
            
                            {
                                        "39175", "Malšice"
                            },
            
                            {
                                        "39176", "Slapy u Tábora"
                            },
            
                            {
                                        "39181", "Veselí nad Lužnicí 1"
                            },
            
                            {
                                        "39201", "Sobeslav"
                            },
            
                            {
                                        "39301", "Pelhrimov"
                            },
            
                            {
                                        "39401", "Rynárec"
                            },
            
                            {
                                        "39403", "Horní Cerekev"
                            },
            
                            {
                                        "39404", "Nový Rychnov"
                            },
            
                            {
                                        "39405", "Vyskytná u Pelhrimova"
                            },
            
                            {
                                        "39409", "Kojcice"
                            },
            
                            {
                                        "39411", "Cetoraz"
                            },
            
                            {
                                        "39412", "Obratan"
                            },
            
                            {
                                        "39413", "Kámen u Pacova"
                            },
            
                            {
                                        "39414", "Leskovice"
                            },
            
                            {
                                        "39415", "Nová Cerekev"
                            },
            
                            {
                                        "39421", "Horepník"
                            },
            
                            {
                                        "39422", "Košetice"
                            },
            
                            {
                                        "39424", "Krešín u Pacova"
                            },
            
                            {
                                        "39426", "Lukavec u Pacova"
                            },
            
                            {
                                        "39427", "Vyklantice"
                            },
            
                            {
                                        "39428", "Velká Chyška"
                            },
            
                            {
                                        "39443", "Mladé Bríšte"
                            },
            
                            {
                                        "39444", "Želiv"
                            },
            
                            {
                                        "39445", "Krelovice u Pelhrimova"
                            },
            
                            {
                                        "39446", "Cervená Recice"
                            },
            
                            {
                                        "39451", "Kalište"
                            },
            
                            {
                                        "39452", "Kejžlice"
                            },
            
                            {
                                        "39456", "Senožaty"
                            },
            
                            {
                                        "39459", "Koberovice"
                            },
            
                            {
                                        "39461", "Božejov"
                            },
            
                            {
                                        "39462", "Libkova Voda"
                            },
            
                            {
                                        "39463", "Castrov"
                            },
            
                            {
                                        "39464", "Pocátky"
                            },
            
                            {
                                        "39468", "Žirovnice"
                            },
            
                            {
                                        "39470", "Kamenice nad Lipou"
                            },
            
                            {
                                        "39491", "Bohdalín"
                            },
            
                            {
                                        "39492", "Mnich"
                            },
            
                            {
                                        "39493", "Chválkov u Kamenice nad Lipou"
                            },
            
                            {
                                        "39494", "Cernovice u Tábora"
                            },
            
                            {
                                        "39495", "Krec"
                            },
            
                            {
                                        "39496", "Temice u Kamenice nad Lipou"
                            },
            
                            {
                                        "39501", "Pacov"
                            },
            
                            {
                                        "39601", "Humpolec"
                            },
            
                            {
                                        "39701", "Písek 1"
                            },
            
                            {
                                        "39801", "Mirotice"
                            },
            
                            {
                                        "39804", "Cimelice"
                            },
            
                            {
                                        "39806", "Mirovice"
                            },
            
                            {
                                        "39807", "Orlík nad Vltavou"
                            },
            
                            {
                                        "39811", "Protivín"
                            },
            
                            {
                                        "39815", "Tálín"
                            },
            
                            {
                                        "39816", "Albrechtice nad Vltavou"
                            },
            
                            {
                                        "39817", "Chreštovice"
                            },
            
                            {
                                        "39818", "Záhorí u Písku"
                            },
            
                            {
                                        "39819", "Kluky u Písku"
                            },
            
                            {
                                        "39821", "Kestrany"
                            },
            
                            {
                                        "39822", "Ražice"
                            },
            
                            {
                                        "39831", "Cížová"
                            },
            
                            {
                                        "39832", "Vráž u Písku"
                            },
            
                            {
                                        "39833", "Ostrovec"
                            },
            
                            {
                                        "39834", "Kucer"
                            },
            
                            {
                                        "39835", "Oslov"
                            },
            
                            {
                                        "39842", "Veselícko u Milevska"
                            },
            
                            {
                                        "39843", "Bernartice u Milevska"
                            },
            
                            {
                                        "39847", "Slabcice"
                            },
            
                            {
                                        "39848", "Jetetice"
                            },
            
                            {
                                        "39851", "Sepekov"
                            },
            
                            {
                                        "39852", "Nadejkov"
                            },
            
                            {
                                        "39853", "Chyšky"
                            },
            
                            {
                                        "39855", "Kovárov"
                            },
            
                            {
                                        "39858", "Kostelec nad Vltavou"
                            },
            
                            {
                                        "39859", "Hrejkovice"
                            },
            
                            {
                                        "39901", "Milevsko 1"
                            },
            
                            {
                                        "40001", "Ústí nad Labem 1"
                            },
            
                            {
                                        "40002", "Ústí nad Labem 2"
                            },
            
                            {
                                        "40003", "Ústí nad Labem 3"
                            },
            
                            {
                                        "40004", "Trmice"
                            },
            
                            {
                                        "40007", "Ústí nad Labem 7"
                            },
            
                            {
                                        "40010", "Ústí nad Labem 10"
                            },
            
                            {
                                        "40011", "Ústí nad Labem 11"
                            },
            
                            {
                                        "40301", "Dolní Zálezly"
                            },
            
                            {
                                        "40302", "Ústí nad Labem 18"
                            },
            
                            {
                                        "40313", "Rehlovice"
                            },
            
                            {
                                        "40317", "Chabarovice"
                            },
            
                            {
                                        "40321", "Ústí nad Labem 17"
                            },
            
                            {
                                        "40322", "Ústí nad Labem 20"
                            },
            
                            {
                                        "40323", "Velké Brezno"
                            },
            
                            {
                                        "40327", "Malecov u Ústí nad Labem"
                            },
            
                            {
                                        "40331", "Ústí nad Labem 16"
                            },
            
                            {
                                        "40332", "Povrly"
                            },
            
                            {
                                        "40334", "Velké Chvojno"
                            },
            
                            {
                                        "40335", "Libouchec"
                            },
            
                            {
                                        "40336", "Tisá"
                            },
            
                            {
                                        "40337", "Petrovice u Ústí nad Labem"
                            },
            
                            {
                                        "40338", "Telnice u Ústí nad Labem"
                            },
            
                            {
                                        "40339", "Chlumec u Ústí nad Labem"
                            },
            
                            {
                                        "40340", "Ústí nad Labem 19"
                            },
            
                            {
                                        "40502", "Decín 2"
                            },
            
                            {
                                        "40505", "Decín 5"
                            },
            
                            {
                                        "40507", "Depo Decín 70"
                            },
            
                            {
                                        "40701", "Jílové u Decína"
                            },
            
                            {
                                        "40702", "Modrá u Decína"
                            },
            
                            {
                                        "40703", "Dobkovice u Decína"
                            },
            
                            {
                                        "40711", "Decín 9"
                            },
            
                            {
                                        "40713", "Ludvíkovice"
                            },
            
                            {
                                        "40714", "Arnoltice u Decína"
                            },
            
                            {
                                        "40715", "Srbská Kamenice"
                            },
            
                            {
                                        "40716", "Jetrichovice u Decína"
                            },
            
                            {
                                        "40717", "Hrensko"
                            },
            
                            {
                                        "40721", "Ceská Kamenice"
                            },
            
                            {
                                        "40722", "Benešov nad Ploucnicí"
                            },
            
                            {
                                        "40723", "Františkov nad Ploucnicí"
                            },
            
                            {
                                        "40724", "Valkerice"
                            },
            
                            {
                                        "40725", "Vernerice"
                            },
            
                            {
                                        "40729", "Velká Bukovina u Decína"
                            },
            
                            {
                                        "40741", "Dobrná"
                            },
            
                            {
                                        "40742", "Markvartice u Decína"
                            },
            
                            {
                                        "40744", "Chribská"
                            },
            
                            {
                                        "40745", "Kytlice"
                            },
            
                            {
                                        "40746", "Krásná Lípa u Rumburka"
                            },
            
                            {
                                        "40747", "Varnsdorf 1"
                            },
            
                            {
                                        "40751", "Rybnište"
                            },
            
                            {
                                        "40752", "Varnsdorf 3"
                            },
            
                            {
                                        "40753", "Jiríkov"
                            },
            
                            {
                                        "40755", "Dolní Podluží"
                            },
            
                            {
                                        "40756", "Jiretín pod Jedlovou"
                            },
            
                            {
                                        "40757", "Horní Podluží"
                            },
            
                            {
                                        "40760", "Brtníky"
                            },
            
                            {
                                        "40761", "Staré Krecany"
                            },
            
                            {
                                        "40777", "Šluknov"
                            },
            
                            {
                                        "40778", "Velký Šenov"
                            },
            
                            {
                                        "40779", "Mikulášovice"
                            },
            
                            {
                                        "40780", "Vilémov u Šluknova"
                            },
            
                            {
                                        "40781", "Lipová u Šluknova"
                            },
            
                            {
                                        "40782", "Dolní Poustevna"
                            },
            
                            {
                                        "40784", "Lobendava"
                            },
            
                            {
                                        "40801", "Rumburk"
                            },
            
                            {
                                        "41002", "Lovosice 2"
                            },
            
                            {
                                        "41101", "Žalhostice"
                            },
            
                            {
                                        "41103", "Libochovany"
                            },
            
                            {
                                        "41108", "Štetí"
                            },
            
                            {
                                        "41111", "Sulejovice"
                            },
            
                            {
                                        "41112", "Cížkovice"
                            },
            
                            {
                                        "41113", "Trebenice"
                            },
            
                            {
                                        "41114", "Vlastislav"
                            },
            
                            {
                                        "41115", "Trebívlice"
                            },
            
                            {
                                        "41116", "Klapý"
                            },
            
                            {
                                        "41117", "Libochovice"
                            },
            
                            {
                                        "41118", "Budyne nad Ohrí"
                            },
            
                            {
                                        "41119", "Mšené-lázne"
                            },
            
                            {
                                        "41120", "Redhošt"
                            },
            
                            {
                                        "41121", "Vrbicany"
                            },
            
                            {
                                        "41131", "Velemín"
                            },
            
                            {
                                        "41132", "Milešov u Lovosic"
                            },
            
                            {
                                        "41133", "Prackovice nad Labem"
                            },
            
                            {
                                        "41141", "Žitenice"
                            },
            
                            {
                                        "41142", "Ploskovice"
                            },
            
                            {
                                        "41145", "Úštek"
                            },
            
                            {
                                        "41146", "Libešice u Litomeric"
                            },
            
                            {
                                        "41147", "Polepy"
                            },
            
                            {
                                        "41148", "Krešice"
                            },
            
                            {
                                        "41155", "Terezín"
                            },
            
                            {
                                        "41156", "Bohušovice nad Ohrí"
                            },
            
                            {
                                        "41162", "Sukorady"
                            },
            
                            {
                                        "41164", "Vrbice u Roudnice nad Labem"
                            },
            
                            {
                                        "41171", "Chodouny"
                            },
            
                            {
                                        "41172", "Hoštka u Roudnice nad Labem"
                            },
            
                            {
                                        "41173", "Chcebuz"
                            },
            
                            {
                                        "41174", "Snedovice"
                            },
            
                            {
                                        "41181", "Brozany nad Ohrí"
                            },
            
                            {
                                        "41182", "Doksany"
                            },
            
                            {
                                        "41183", "Hrobce"
                            },
            
                            {
                                        "41184", "Straškov-Vodochody"
                            },
            
                            {
                                        "41185", "Horní Berkovice"
                            },
            
                            {
                                        "41186", "Bechlín"
                            },
            
                            {
                                        "41187", "Krabcice u Roudnice nad Labem"
                            },
            
                            {
                                        "41201", "Litomerice 1"
                            },
            
                            {
                                        "41301", "Roudnice nad Labem"
                            },
            
                            {
                                        "41501", "Teplice 1"
                            },
            
                            {
                                        "41503", "Teplice 3"
                            },
            
                            {
                                        "41510", "Teplice 10"
                            },
            
                            {
                                        "41701", "Dubí u Teplic 1"
                            },
            
                            {
                                        "41702", "Dubí u Teplic 2"
                            },
            
                            {
                                        "41703", "Dubí u Teplic 3"
                            },
            
                            {
                                        "41704", "Hrob"
                            },
            
                            {
                                        "41705", "Osek u Duchcova"
                            },
            
                            {
                                        "41712", "Proboštov u Teplic"
                            },
            
                            {
                                        "41713", "Modlany"
                            },
            
                            {
                                        "41722", "Háj u Duchcova"
                            },
            
                            {
                                        "41723", "Koštany u Teplic"
                            },
            
                            {
                                        "41724", "Oldrichov u Duchcova"
                            },
            
                            {
                                        "41725", "Lahošt"
                            },
            
                            {
                                        "41731", "Novosedlice"
                            },
            
                            {
                                        "41741", "Krupka 3"
                            },
            
                            {
                                        "41742", "Krupka 1"
                            },
            
                            {
                                        "41752", "Hostomice nad Bílinou"
                            },
            
                            {
                                        "41753", "Svetec"
                            },
            
                            {
                                        "41754", "Kostomlaty pod Milešovkou"
                            },
            
                            {
                                        "41757", "Hrobcice"
                            },
            
                            {
                                        "41761", "Bystrany"
                            },
            
                            {
                                        "41762", "Rtyne nad Bílinou"
                            },
            
                            {
                                        "41763", "Žalany"
                            },
            
                            {
                                        "41765", "Ohníc"
                            },
            
                            {
                                        "41771", "Zabrušany"
                            },
            
                            {
                                        "41772", "Ledvice"
                            },
            
                            {
                                        "41781", "Moldava v Krušných horách"
                            },
            
                            {
                                        "41801", "Bílina 1"
                            },
            
                            {
                                        "41804", "Bílina 4"
                            },
            
                            {
                                        "41901", "Duchcov"
                            },
            
                            {
                                        "43001", "Chomutov 1"
                            },
            
                            {
                                        "43003", "Chomutov 3"
                            },
            
                            {
                                        "43004", "Chomutov 4"
                            },
            
                            {
                                        "43101", "Sporice"
                            },
            
                            {
                                        "43102", "Zelená"
                            },
            
                            {
                                        "43111", "Jirkov 1"
                            },
            
                            {
                                        "43114", "Strupcice"
                            },
            
                            {
                                        "43115", "Vrskman"
                            },
            
                            {
                                        "43121", "Bolebor"
                            },
            
                            {
                                        "43132", "Kalek"
                            },
            
                            {
                                        "43141", "Údlice"
                            },
            
                            {
                                        "43143", "Hrušovany u Chomutova"
                            },
            
                            {
                                        "43144", "Droužkovice"
                            },
            
                            {
                                        "43145", "Brezno u Chomutova"
                            },
            
                            {
                                        "43151", "Klášterec nad Ohrí 1"
                            },
            
                            {
                                        "43153", "Petipsy"
                            },
            
                            {
                                        "43154", "Vilémov u Kadane"
                            },
            
                            {
                                        "43155", "Radonice u Kadane"
                            },
            
                            {
                                        "43156", "Maštov"
                            },
            
                            {
                                        "43157", "Chbany"
                            },
            
                            {
                                        "43158", "Místo"
                            },
            
                            {
                                        "43159", "Vysoká Pec"
                            },
            
                            {
                                        "43163", "Perštejn"
                            },
            
                            {
                                        "43182", "Hora Svatého Šebestiána"
                            },
            
                            {
                                        "43183", "Výsluní"
                            },
            
                            {
                                        "43184", "Medenec"
                            },
            
                            {
                                        "43186", "Kovárská"
                            },
            
                            {
                                        "43191", "Vejprty"
                            },
            
                            {
                                        "43201", "Kadan 1"
                            },
            
                            {
                                        "43401", "Most 1"
                            },
            
                            {
                                        "43501", "Havran"
                            },
            
                            {
                                        "43502", "Most 9"
                            },
            
                            {
                                        "43511", "Lom u Mostu 1"
                            },
            
                            {
                                        "43513", "Meziborí u Litvínova"
                            },
            
                            {
                                        "43521", "Obrnice"
                            },
            
                            {
                                        "43522", "Branany"
                            },
            
                            {
                                        "43524", "Lužice u Mostu"
                            },
            
                            {
                                        "43526", "Becov u Mostu"
                            },
            
                            {
                                        "43532", "Mariánské Radcice"
                            },
            
                            {
                                        "43533", "Louka u Litvínova"
                            },
            
                            {
                                        "43542", "Litvínov 8"
                            },
            
                            {
                                        "43543", "Horní Jiretín"
                            },
            
                            {
                                        "43545", "Nová Ves v Horách"
                            },
            
                            {
                                        "43546", "Hora Svaté Kateriny"
                            },
            
                            {
                                        "43547", "Brandov"
                            },
            
                            {
                                        "43601", "Litvínov 1"
                            },
            
                            {
                                        "43603", "Litvínov 3"
                            },
            
                            {
                                        "43801", "Žatec 1"
                            },
            
                            {
                                        "43901", "Cerncice"
                            },
            
                            {
                                        "43902", "Cítoliby"
                            },
            
                            {
                                        "43903", "Chlumcany u Loun"
                            },
            
                            {
                                        "43904", "Hríškov"
                            },
            
                            {
                                        "43905", "Panenský Týnec"
                            },
            
                            {
                                        "43906", "Vrbno nad Lesy"
                            },
            
                            {
                                        "43907", "Peruc"
                            },
            
                            {
                                        "43908", "Pátek u Loun"
                            },
            
                            {
                                        "43909", "Slavetín nad Ohrí"
                            },
            
                            {
                                        "43914", "Smolnice"
                            },
            
                            {
                                        "43915", "Vinarice u Loun"
                            },
            
                            {
                                        "43921", "Koštice nad Ohrí"
                            },
            
                            {
                                        "43922", "Chožov"
                            },
            
                            {
                                        "43923", "Lenešice"
                            },
            
                            {
                                        "43924", "Raná u Loun"
                            },
            
                            {
                                        "43926", "Libceves"
                            },
            
                            {
                                        "43931", "Mecholupy u Žatce"
                            },
            
                            {
                                        "43942", "Postoloprty"
                            },
            
                            {
                                        "43949", "Stankovice u Žatce"
                            },
            
                            {
                                        "43963", "Libešice u Žatce"
                            },
            
                            {
                                        "43965", "Hrivice"
                            },
            
                            {
                                        "43967", "Rocov"
                            },
            
                            {
                                        "43968", "Domoušice"
                            },
            
                            {
                                        "43969", "Tuchorice"
                            },
            
                            {
                                        "43971", "Nepomyšl"
                            },
            
                            {
                                        "43972", "Krásný Dvur"
                            },
            
                            {
                                        "43975", "Libocany"
                            },
            
                            {
                                        "43981", "Kryry"
                            },
            
                            {
                                        "43982", "Vroutek"
                            },
            
                            {
                                        "43983", "Lubenec"
                            },
            
                            {
                                        "43984", "Blatno u Podboran"
                            },
            
                            {
                                        "43985", "Petrohrad"
                            },
            
                            {
                                        "43986", "Strojetice"
                            },
            
                            {
                                        "43987", "Ocihov"
                            },
            
                            {
                                        "43988", "Blšany"
                            },
            
                            {
                                        "44001", "Louny 1"
                            },
            
                            {
                                        "44101", "Podborany"
                            },
            
                            {
                                        "46001", "Liberec 1"
                            },
            
                            {
                                        "46002", "Liberec 2"
                            },
            
                            {
                                        "46005", "Liberec 5"
                            },
            
                            {
                                        "46006", "Liberec 6"
                            },
            
                            {
                                        "46007", "Liberec 7"
                            },
            
                            {
                                        "46008", "Liberec 8"
                            },
            
                            {
                                        "46010", "Liberec 10"
                            },
            
                            {
                                        "46011", "Liberec 11"
                            },
            
                            {
                                        "46014", "Liberec 14"
                            },
            
                            {
                                        "46015", "Liberec 15"
                            },
            
                            {
                                        "46303", "Stráž nad Nisou"
                            },
            
                            {
                                        "46311", "Liberec 30"
                            },
            
                            {
                                        "46312", "Liberec 25"
                            },
            
                            {
                                        "46331", "Chrastava"
                            },
            
                            {
                                        "46334", "Hrádek nad Nisou"
                            },
            
                            {
                                        "46342", "Hodkovice nad Mohelkou"
                            },
            
                            {
                                        "46343", "Ceský Dub"
                            },
            
                            {
                                        "46344", "Sychrov"
                            },
            
                            {
                                        "46345", "Pencín u Liberce"
                            },
            
                            {
                                        "46346", "Príšovice"
                            },
            
                            {
                                        "46348", "Všelibice"
                            },
            
                            {
                                        "46352", "Osecná"
                            },
            
                            {
                                        "46353", "Križany"
                            },
            
                            {
                                        "46362", "Hejnice"
                            },
            
                            {
                                        "46365", "Nové Mesto pod Smrkem"
                            },
            
                            {
                                        "46373", "Habartice u Frýdlantu"
                            },
            
                            {
                                        "46401", "Frýdlant v Cechách"
                            },
            
                            {
                                        "46601", "Jablonec nad Nisou 1"
                            },
            
                            {
                                        "46602", "Jablonec nad Nisou 2"
                            },
            
                            {
                                        "46604", "Jablonec nad Nisou 4"
                            },
            
                            {
                                        "46605", "Jablonec nad Nisou 5"
                            },
            
                            {
                                        "46606", "Jablonec nad Nisou 6"
                            },
            
                            {
                                        "46801", "Jablonec nad Nisou 8"
                            },
            
                            {
                                        "46802", "Rychnov u Jablonce nad Nisou"
                            },
            
                            {
                                        "46803", "Rádlo"
                            },
            
                            {
                                        "46804", "Jablonec nad Nisou 7"
                            },
            
                            {
                                        "46811", "Janov nad Nisou"
                            },
            
                            {
                                        "46812", "Bedrichov u Jablonce nad Nisou"
                            },
            
                            {
                                        "46821", "Bratríkov"
                            },
            
                            {
                                        "46822", "Železný Brod"
                            },
            
                            {
                                        "46824", "Držkov"
                            },
            
                            {
                                        "46825", "Zásada"
                            },
            
                            {
                                        "46826", "Hut"
                            },
            
                            {
                                        "46827", "Nová Ves nad Nisou"
                            },
            
                            {
                                        "46832", "Frýdštejn"
                            },
            
                            {
                                        "46833", "Jenišovice u Jablonce nad Nisou"
                            },
            
                            {
                                        "46841", "Tanvald"
                            },
            
                            {
                                        "46843", "Albrechtice v Jizerských horách"
                            },
            
                            {
                                        "46844", "Josefuv Dul u Jablonce nad Nisou"
                            },
            
                            {
                                        "46845", "Velké Hamry"
                            },
            
                            {
                                        "46846", "Plavy"
                            },
            
                            {
                                        "46847", "Zlatá Olešnice"
                            },
            
                            {
                                        "46848", "Príchovice"
                            },
            
                            {
                                        "46849", "Korenov"
                            },
            
                            {
                                        "46850", "Polubný"
                            },
            
                            {
                                        "46851", "Smržovka"
                            },
            
                            {
                                        "46861", "Desná v Jizerských horách"
                            },
            
                            {
                                        "46871", "Lucany nad Nisou"
                            },
            
                            {
                                        "47001", "Ceská Lípa 1"
                            },
            
                            {
                                        "47002", "Ceská Lípa 2"
                            },
            
                            {
                                        "47006", "Ceská Lípa 6"
                            },
            
                            {
                                        "47101", "Zahrádky u Ceské Lípy"
                            },
            
                            {
                                        "47102", "Výdejní místo Stvolínky"
                            },
            
                            {
                                        "47103", "Kravare u Ceské Lípy"
                            },
            
                            {
                                        "47104", "Blíževedly"
                            },
            
                            {
                                        "47105", "Valterice"
                            },
            
                            {
                                        "47106", "Horní Police"
                            },
            
                            {
                                        "47107", "Žandov u Ceské Lípy"
                            },
            
                            {
                                        "47108", "Jezvé"
                            },
            
                            {
                                        "47111", "Horní Libchava u Ceské Lípy"
                            },
            
                            {
                                        "47112", "Volfartice"
                            },
            
                            {
                                        "47113", "Nový Oldrichov"
                            },
            
                            {
                                        "47114", "Kamenický Šenov"
                            },
            
                            {
                                        "47115", "Prysk"
                            },
            
                            {
                                        "47116", "Polevsko"
                            },
            
                            {
                                        "47117", "Skalice u Ceské Lípy"
                            },
            
                            {
                                        "47118", "Pihel"
                            },
            
                            {
                                        "47121", "Dobranov"
                            },
            
                            {
                                        "47123", "Zákupy"
                            },
            
                            {
                                        "47124", "Mimon"
                            },
            
                            {
                                        "47125", "Jablonné v Podještedí"
                            },
            
                            {
                                        "47126", "Dubnice pod Ralskem"
                            },
            
                            {
                                        "47127", "Stráž pod Ralskem"
                            },
            
                            {
                                        "47128", "Hamr u Ceské Lípy"
                            },
            
                            {
                                        "47129", "Brnište"
                            },
            
                            {
                                        "47141", "Dubá"
                            },
            
                            {
                                        "47151", "Svor"
                            },
            
                            {
                                        "47152", "Sloup v Cechách"
                            },
            
                            {
                                        "47153", "Svojkov"
                            },
            
                            {
                                        "47154", "Cvikov"
                            },
            
                            {
                                        "47155", "Kunratice u Cvikova"
                            },
            
                            {
                                        "47156", "Marenice"
                            },
            
                            {
                                        "47157", "Krompach v Cechách"
                            },
            
                            {
                                        "47158", "Lindava"
                            },
            
                            {
                                        "47161", "Jestrebí"
                            },
            
                            {
                                        "47162", "Okna"
                            },
            
                            {
                                        "47163", "Staré Splavy"
                            },
            
                            {
                                        "47167", "Provodín"
                            },
            
                            {
                                        "47201", "Doksy"
                            },
            
                            {
                                        "47301", "Nový Bor"
                            },
            
                            {
                                        "50002", "Hradec Králové 2"
                            },
            
                            {
                                        "50003", "Hradec Králové 3"
                            },
            
                            {
                                        "50004", "Hradec Králové 4"
                            },
            
                            {
                                        "50006", "Hradec Králové 6"
                            },
            
                            {
                                        "50008", "Hradec Králové 8"
                            },
            
                            {
                                        "50009", "Hradec Králové 9"
                            },
            
                            {
                                        "50011", "Hradec Králové 11"
                            },
            
                            {
                                        "50012", "Hradec Králové 12"
                            },
            
                            {
                                        "50301", "Hradec Králové 16"
                            },
            
                            {
                                        "50302", "Predmerice nad Labem"
                            },
            
                            {
                                        "50303", "Smirice"
                            },
            
                            {
                                        "50304", "Cernožice nad Labem"
                            },
            
                            {
                                        "50305", "Výdejní místo Lužany"
                            },
            
                            {
                                        "50306", "Horineves"
                            },
            
                            {
                                        "50311", "Hradec Králové 15"
                            },
            
                            {
                                        "50312", "Všestary"
                            },
            
                            {
                                        "50313", "Dohalice"
                            },
            
                            {
                                        "50314", "Stracov"
                            },
            
                            {
                                        "50315", "Nechanice"
                            },
            
                            {
                                        "50316", "Dolní Prím"
                            },
            
                            {
                                        "50321", "Stežery"
                            },
            
                            {
                                        "50322", "Libcany"
                            },
            
                            {
                                        "50323", "Výdejní místo Boharyne"
                            },
            
                            {
                                        "50324", "Kratonohy"
                            },
            
                            {
                                        "50325", "Dobrenice"
                            },
            
                            {
                                        "50326", "Osice"
                            },
            
                            {
                                        "50327", "Lhota pod Libcany"
                            },
            
                            {
                                        "50331", "Vysoká nad Labem"
                            },
            
                            {
                                        "50332", "Hradec Králové 22"
                            },
            
                            {
                                        "50333", "Praskacka"
                            },
            
                            {
                                        "50341", "Hradec Králové 7"
                            },
            
                            {
                                        "50343", "Cernilov"
                            },
            
                            {
                                        "50344", "Librice"
                            },
            
                            {
                                        "50346", "Trebechovice pod Orebem"
                            },
            
                            {
                                        "50351", "Chlumec nad Cidlinou"
                            },
            
                            {
                                        "50352", "Skrivany u Nového Bydžova"
                            },
            
                            {
                                        "50353", "Smidary"
                            },
            
                            {
                                        "50354", "Ohništany"
                            },
            
                            {
                                        "50355", "Petrovice u Nového Bydžova"
                            },
            
                            {
                                        "50356", "Hlušice"
                            },
            
                            {
                                        "50357", "Starý Bydžov"
                            },
            
                            {
                                        "50361", "Lovcice u Nového Bydžova"
                            },
            
                            {
                                        "50362", "Lužec nad Cidlinou"
                            },
            
                            {
                                        "50363", "Nepolisy"
                            },
            
                            {
                                        "50364", "Meník"
                            },
            
                            {
                                        "50365", "Kosicky"
                            },
            
                            {
                                        "50366", "Káranice"
                            },
            
                            {
                                        "50401", "Nový Bydžov"
                            },
            
                            {
                                        "50601", "Jicín 1"
                            },
            
                            {
                                        "50702", "Žeretice"
                            },
            
                            {
                                        "50703", "Vysoké Veselí"
                            },
            
                            {
                                        "50704", "Trtenice"
                            },
            
                            {
                                        "50705", "Konecchlumí"
                            },
            
                            {
                                        "50706", "Lužany u Jicína"
                            },
            
                            {
                                        "50707", "Úlibice"
                            },
            
                            {
                                        "50711", "Valdice"
                            },
            
                            {
                                        "50712", "Radim u Jicína"
                            },
            
                            {
                                        "50713", "Železnice"
                            },
            
                            {
                                        "50715", "Libun"
                            },
            
                            {
                                        "50721", "Veliš u Jicína"
                            },
            
                            {
                                        "50722", "Strevac"
                            },
            
                            {
                                        "50723", "Libán"
                            },
            
                            {
                                        "50724", "Detenice"
                            },
            
                            {
                                        "50731", "Jicíneves"
                            },
            
                            {
                                        "50732", "Kopidlno"
                            },
            
                            {
                                        "50733", "Vršce"
                            },
            
                            {
                                        "50734", "Žlunice"
                            },
            
                            {
                                        "50742", "Markvartice u Sobotky"
                            },
            
                            {
                                        "50743", "Sobotka"
                            },
            
                            {
                                        "50744", "Libošovice"
                            },
            
                            {
                                        "50745", "Mladejov v Cechách"
                            },
            
                            {
                                        "50752", "Ostromer"
                            },
            
                            {
                                        "50753", "Chomutice u Horic v Podkrkonoší"
                            },
            
                            {
                                        "50754", "Podhorní Újezd"
                            },
            
                            {
                                        "50758", "Mlázovice"
                            },
            
                            {
                                        "50759", "Výdejní místo Šárovcova Lhota"
                            },
            
                            {
                                        "50771", "Miletín"
                            },
            
                            {
                                        "50773", "Dobrá Voda u Horic"
                            },
            
                            {
                                        "50777", "Cerekvice nad Bystricí"
                            },
            
                            {
                                        "50781", "Lázne Belohrad"
                            },
            
                            {
                                        "50782", "Pecka"
                            },
            
                            {
                                        "50791", "Stará Paka"
                            },
            
                            {
                                        "50792", "Úbislavice"
                            },
            
                            {
                                        "50801", "Horice v Podkrkonoší"
                            },
            
                            {
                                        "50901", "Nová Paka"
                            },
            
                            {
                                        "51101", "Turnov 1"
                            },
            
                            {
                                        "51201", "Slaná u Semil"
                            },
            
                            {
                                        "51202", "Koštálov"
                            },
            
                            {
                                        "51203", "Libštát"
                            },
            
                            {
                                        "51204", "Mrícná"
                            },
            
                            {
                                        "51206", "Benešov u Semil"
                            },
            
                            {
                                        "51211", "Vysoké nad Jizerou"
                            },
            
                            {
                                        "51212", "Jesenný"
                            },
            
                            {
                                        "51213", "Bozkov"
                            },
            
                            {
                                        "51231", "Roztoky u Jilemnice"
                            },
            
                            {
                                        "51232", "Martinice v Krkonoších"
                            },
            
                            {
                                        "51233", "Studenec u Horek"
                            },
            
                            {
                                        "51234", "Horka u Staré Paky"
                            },
            
                            {
                                        "51235", "Cistá u Horek"
                            },
            
                            {
                                        "51236", "Horní Branná"
                            },
            
                            {
                                        "51237", "Benecko"
                            },
            
                            {
                                        "51238", "Vítkovice v Krkonoších"
                            },
            
                            {
                                        "51241", "Víchová nad Jizerou"
                            },
            
                            {
                                        "51242", "Poniklá"
                            },
            
                            {
                                        "51243", "Jablonec nad Jizerou"
                            },
            
                            {
                                        "51244", "Rokytnice nad Jizerou 1"
                            },
            
                            {
                                        "51245", "Rokytnice nad Jizerou 3"
                            },
            
                            {
                                        "51246", "Harrachov v Krkonoších"
                            },
            
                            {
                                        "51247", "Paseky nad Jizerou"
                            },
            
                            {
                                        "51251", "Lomnice nad Popelkou"
                            },
            
                            {
                                        "51252", "Veselá u Semil"
                            },
            
                            {
                                        "51253", "Tatobity"
                            },
            
                            {
                                        "51261", "Prepere"
                            },
            
                            {
                                        "51263", "Rovensko pod Troskami"
                            },
            
                            {
                                        "51264", "Vysker"
                            },
            
                            {
                                        "51265", "Všen"
                            },
            
                            {
                                        "51271", "Nová Ves nad Popelkou"
                            },
            
                            {
                                        "51301", "Semily"
                            },
            
                            {
                                        "51401", "Jilemnice"
                            },
            
                            {
                                        "51601", "Rychnov nad Knežnou"
                            },
            
                            {
                                        "51603", "Lukavice"
                            },
            
                            {
                                        "51701", "Solnice"
                            },
            
                            {
                                        "51702", "Kvasiny"
                            },
            
                            {
                                        "51703", "Skuhrov nad Belou"
                            },
            
                            {
                                        "51704", "Cerníkovice"
                            },
            
                            {
                                        "51711", "Javornice"
                            },
            
                            {
                                        "51712", "Liberk"
                            },
            
                            {
                                        "51721", "Týnište nad Orlicí"
                            },
            
                            {
                                        "51722", "Albrechtice nad Orlicí"
                            },
            
                            {
                                        "51723", "Ždár nad Orlicí"
                            },
            
                            {
                                        "51724", "Borohrádek"
                            },
            
                            {
                                        "51725", "Cermná nad Orlicí"
                            },
            
                            {
                                        "51731", "Bolehošt"
                            },
            
                            {
                                        "51732", "Prepychy"
                            },
            
                            {
                                        "51733", "Trnov u Dobrušky"
                            },
            
                            {
                                        "51734", "Voderady u Rychnova nad Knežnou"
                            },
            
                            {
                                        "51735", "Licno"
                            },
            
                            {
                                        "51736", "Olešnice u Rychnova nad Knežnou"
                            },
            
                            {
                                        "51741", "Kostelec nad Orlicí"
                            },
            
                            {
                                        "51742", "Doudleby nad Orlicí"
                            },
            
                            {
                                        "51743", "Potštejn"
                            },
            
                            {
                                        "51745", "Chleny"
                            },
            
                            {
                                        "51750", "Castolovice"
                            },
            
                            {
                                        "51754", "Vamberk"
                            },
            
                            {
                                        "51755", "Rybná nad Zdobnicí"
                            },
            
                            {
                                        "51756", "Slatina nad Zdobnicí"
                            },
            
                            {
                                        "51757", "Pecín u Rychnova nad Knežnou"
                            },
            
                            {
                                        "51761", "Rokytnice v Orlických horách"
                            },
            
                            {
                                        "51764", "Orlické Záhorí"
                            },
            
                            {
                                        "51771", "Ceské Mezirící"
                            },
            
                            {
                                        "51772", "Jílovice u Dobrušky"
                            },
            
                            {
                                        "51773", "Opocno"
                            },
            
                            {
                                        "51783", "Olešnice v Orlických horách"
                            },
            
                            {
                                        "51784", "Ohnišov"
                            },
            
                            {
                                        "51791", "Deštné v Orlických horách"
                            },
            
                            {
                                        "51792", "Kounov u Dobrušky"
                            },
            
                            {
                                        "51793", "Dobré"
                            },
            
                            {
                                        "51801", "Dobruška"
                            },
            
                            {
                                        "51803", "Podbrezí"
                            },
            
                            {
                                        "53002", "Pardubice 2"
                            },
            
                            {
                                        "53003", "Pardubice 3"
                            },
            
                            {
                                        "53006", "Pardubice 6"
                            },
            
                            {
                                        "53009", "Pardubice 9"
                            },
            
                            {
                                        "53012", "Pardubice 12"
                            },
            
                            {
                                        "53301", "Pardubice 21"
                            },
            
                            {
                                        "53303", "Dašice v Cechách"
                            },
            
                            {
                                        "53304", "Sezemice"
                            },
            
                            {
                                        "53305", "Drítec"
                            },
            
                            {
                                        "53311", "Zdechovice"
                            },
            
                            {
                                        "53312", "Chvaletice"
                            },
            
                            {
                                        "53313", "Recany nad Labem"
                            },
            
                            {
                                        "53314", "Kladruby nad Labem"
                            },
            
                            {
                                        "53315", "Hlavecník"
                            },
            
                            {
                                        "53316", "Vápno u Prelouce"
                            },
            
                            {
                                        "53321", "Vysoké Chvojno"
                            },
            
                            {
                                        "53322", "Býšt"
                            },
            
                            {
                                        "53332", "Cepí"
                            },
            
                            {
                                        "53333", "Pardubice 23"
                            },
            
                            {
                                        "53341", "Lázne Bohdanec"
                            },
            
                            {
                                        "53342", "Živanice"
                            },
            
                            {
                                        "53343", "Rohovládova Belá"
                            },
            
                            {
                                        "53344", "Staré Ždánice"
                            },
            
                            {
                                        "53345", "Opatovice nad Labem"
                            },
            
                            {
                                        "53351", "Pardubice 17"
                            },
            
                            {
                                        "53352", "Staré Hradište u Pardubic"
                            },
            
                            {
                                        "53353", "Pardubice 19"
                            },
            
                            {
                                        "53354", "Rybitví"
                            },
            
                            {
                                        "53361", "Choltice"
                            },
            
                            {
                                        "53362", "Svojšice u Prelouce"
                            },
            
                            {
                                        "53363", "Turkovice u Prelouce"
                            },
            
                            {
                                        "53364", "Lipoltice"
                            },
            
                            {
                                        "53371", "Dolní Roven"
                            },
            
                            {
                                        "53372", "Moravany u Holic"
                            },
            
                            {
                                        "53373", "Uhersko"
                            },
            
                            {
                                        "53374", "Horní Jelení"
                            },
            
                            {
                                        "53375", "Dolní Redice"
                            },
            
                            {
                                        "53401", "Holice v Cechách"
                            },
            
                            {
                                        "53501", "Prelouc"
                            },
            
                            {
                                        "53701", "Chrudim 1"
                            },
            
                            {
                                        "53703", "Chrudim 3"
                            },
            
                            {
                                        "53705", "Chrudim 5"
                            },
            
                            {
                                        "53801", "Bylany"
                            },
            
                            {
                                        "53802", "Morašice u Chrudime"
                            },
            
                            {
                                        "53803", "Hermanuv Mestec"
                            },
            
                            {
                                        "53804", "Prachovice"
                            },
            
                            {
                                        "53805", "Sec 3"
                            },
            
                            {
                                        "53807", "Sec 1"
                            },
            
                            {
                                        "53821", "Slatinany"
                            },
            
                            {
                                        "53823", "Liciborice"
                            },
            
                            {
                                        "53824", "Svídnice u Chrudime"
                            },
            
                            {
                                        "53825", "Nasavrky"
                            },
            
                            {
                                        "53826", "Bojanov"
                            },
            
                            {
                                        "53831", "Medlešice"
                            },
            
                            {
                                        "53832", "Úhretice"
                            },
            
                            {
                                        "53833", "Trojovice"
                            },
            
                            {
                                        "53834", "Rosice u Chrasti"
                            },
            
                            {
                                        "53835", "Zajecice"
                            },
            
                            {
                                        "53836", "Žumberk"
                            },
            
                            {
                                        "53841", "Podhorany u Ronova nad Doubravou"
                            },
            
                            {
                                        "53842", "Ronov nad Doubravou"
                            },
            
                            {
                                        "53843", "Tremošnice"
                            },
            
                            {
                                        "53845", "Bestvina"
                            },
            
                            {
                                        "53851", "Chrast u Chrudime"
                            },
            
                            {
                                        "53854", "Luže"
                            },
            
                            {
                                        "53861", "Kocí"
                            },
            
                            {
                                        "53862", "Hrochuv Týnec"
                            },
            
                            {
                                        "53863", "Chroustovice"
                            },
            
                            {
                                        "53864", "Jenišovice u Chrudime"
                            },
            
                            {
                                        "53865", "Repníky"
                            },
            
                            {
                                        "53901", "Hlinsko v Cechách 1"
                            },
            
                            {
                                        "53941", "Kamenicky"
                            },
            
                            {
                                        "53942", "Svratouch"
                            },
            
                            {
                                        "53943", "Krouna"
                            },
            
                            {
                                        "53944", "Prosec u Skutce"
                            },
            
                            {
                                        "53945", "Nové Hrady u Skutce"
                            },
            
                            {
                                        "53952", "Trhová Kamenice"
                            },
            
                            {
                                        "53953", "Horní Bradlo"
                            },
            
                            {
                                        "53955", "Miretice u Hlinska"
                            },
            
                            {
                                        "53956", "Vrbatuv Kostelec"
                            },
            
                            {
                                        "53957", "Vcelákov"
                            },
            
                            {
                                        "53961", "Vortová"
                            },
            
                            {
                                        "53962", "Hlinsko v Cechách 3"
                            },
            
                            {
                                        "53971", "Holetín"
                            },
            
                            {
                                        "53972", "Raná u Hlinska"
                            },
            
                            {
                                        "53973", "Skutec"
                            },
            
                            {
                                        "53974", "Predhradí"
                            },
            
                            {
                                        "53976", "Prosetín u Hlinska"
                            },
            
                            {
                                        "54101", "Trutnov 1"
                            },
            
                            {
                                        "54102", "Trutnov 4"
                            },
            
                            {
                                        "54103", "Trutnov 3"
                            },
            
                            {
                                        "54201", "Žaclér 1"
                            },
            
                            {
                                        "54203", "Královec"
                            },
            
                            {
                                        "54204", "Bernartice u Trutnova"
                            },
            
                            {
                                        "54211", "Chvalec"
                            },
            
                            {
                                        "54212", "Radvanice v Cechách"
                            },
            
                            {
                                        "54213", "Jívka"
                            },
            
                            {
                                        "54221", "Pec pod Snežkou 1"
                            },
            
                            {
                                        "54223", "Mladé Buky"
                            },
            
                            {
                                        "54224", "Svoboda nad Úpou"
                            },
            
                            {
                                        "54225", "Janské Lázne"
                            },
            
                            {
                                        "54226", "Horní Maršov"
                            },
            
                            {
                                        "54227", "Výdejní místo Malá Úpa"
                            },
            
                            {
                                        "54232", "Úpice"
                            },
            
                            {
                                        "54233", "Rtyne v Podkrkonoší"
                            },
            
                            {
                                        "54234", "Malé Svatonovice"
                            },
            
                            {
                                        "54235", "Velké Svatonovice"
                            },
            
                            {
                                        "54236", "Libnatov"
                            },
            
                            {
                                        "54237", "Batnovice"
                            },
            
                            {
                                        "54241", "Vlcice u Trutnova"
                            },
            
                            {
                                        "54242", "Pilníkov"
                            },
            
                            {
                                        "54243", "Staré Buky"
                            },
            
                            {
                                        "54301", "Vrchlabí 1"
                            },
            
                            {
                                        "54302", "Vrchlabí 4"
                            },
            
                            {
                                        "54303", "Vrchlabí 3"
                            },
            
                            {
                                        "54341", "Lánov"
                            },
            
                            {
                                        "54342", "Dolní Dvur"
                            },
            
                            {
                                        "54344", "Cerný Dul"
                            },
            
                            {
                                        "54351", "Špindleruv Mlýn"
                            },
            
                            {
                                        "54352", "Strážné"
                            },
            
                            {
                                        "54361", "Kuncice nad Labem"
                            },
            
                            {
                                        "54362", "Dolní Branná"
                            },
            
                            {
                                        "54371", "Hostinné"
                            },
            
                            {
                                        "54372", "Rudník u Vrchlabí"
                            },
            
                            {
                                        "54373", "Prosecné"
                            },
            
                            {
                                        "54374", "Dolní Kalná"
                            },
            
                            {
                                        "54375", "Dolní Olešnice"
                            },
            
                            {
                                        "54376", "Chotevice"
                            },
            
                            {
                                        "54377", "Cermná u Vrchlabí"
                            },
            
                            {
                                        "54401", "Dvur Králové nad Labem 1"
                            },
            
                            {
                                        "54404", "Dvur Králové nad Labem 4"
                            },
            
                            {
                                        "54442", "Choustníkovo Hradište"
                            },
            
                            {
                                        "54443", "Kuks"
                            },
            
                            {
                                        "54451", "Doubravice u Dvora Králové nad Labem"
                            },
            
                            {
                                        "54452", "Bílé Policany"
                            },
            
                            {
                                        "54454", "Velký Vreštov"
                            },
            
                            {
                                        "54455", "Dubenec u Dvora Králové nad Labem"
                            },
            
                            {
                                        "54456", "Hribojedy"
                            },
            
                            {
                                        "54461", "Nemojov u Dvora Králové nad Labem"
                            },
            
                            {
                                        "54462", "Vítezná"
                            },
            
                            {
                                        "54464", "Kocbere"
                            },
            
                            {
                                        "54466", "Hajnice"
                            },
            
                            {
                                        "54472", "Bílá Tremešná"
                            },
            
                            {
                                        "54474", "Horní Brusnice"
                            },
            
                            {
                                        "54475", "Mostek"
                            },
            
                            {
                                        "54477", "Borovnice u Staré Paky"
                            },
            
                            {
                                        "54701", "Náchod 1"
                            },
            
                            {
                                        "54901", "Nové Mesto nad Metují 1"
                            },
            
                            {
                                        "54906", "Bohuslavice nad Metují"
                            },
            
                            {
                                        "54907", "Nahorany nad Metují"
                            },
            
                            {
                                        "54908", "Provodov-Šonov"
                            },
            
                            {
                                        "54911", "Dolní Radechová"
                            },
            
                            {
                                        "54912", "Výdejní místo Vysokov"
                            },
            
                            {
                                        "54921", "Ceská Cermná"
                            },
            
                            {
                                        "54922", "Nový Hrádek"
                            },
            
                            {
                                        "54923", "Výdejní místo Mezilesí"
                            },
            
                            {
                                        "54931", "Hronov 1"
                            },
            
                            {
                                        "54932", "Velké Porící"
                            },
            
                            {
                                        "54934", "Hronov 4"
                            },
            
                            {
                                        "54936", "Stárkov"
                            },
            
                            {
                                        "54937", "Ždárky"
                            },
            
                            {
                                        "54941", "Cervený Kostelec"
                            },
            
                            {
                                        "54946", "Horní Radechová"
                            },
            
                            {
                                        "54947", "Slatina nad Úpou"
                            },
            
                            {
                                        "54948", "Studnice u Náchoda"
                            },
            
                            {
                                        "54952", "Horní Adršpach"
                            },
            
                            {
                                        "54954", "Police nad Metují"
                            },
            
                            {
                                        "54955", "Ždár nad Metují"
                            },
            
                            {
                                        "54956", "Ceská Metuje"
                            },
            
                            {
                                        "54957", "Teplice nad Metují"
                            },
            
                            {
                                        "54962", "Suchý Dul"
                            },
            
                            {
                                        "54963", "Machov"
                            },
            
                            {
                                        "54964", "Bezdekov nad Metují"
                            },
            
                            {
                                        "54971", "Šonov u Broumova"
                            },
            
                            {
                                        "54972", "Otovice u Broumova"
                            },
            
                            {
                                        "54973", "Martínkovice"
                            },
            
                            {
                                        "54974", "Božanov"
                            },
            
                            {
                                        "54981", "Mezimestí u Broumova 1"
                            },
            
                            {
                                        "54982", "Vernérovice"
                            },
            
                            {
                                        "54983", "Mezimestí u Broumova 3"
                            },
            
                            {
                                        "54984", "Hermánkovice"
                            },
            
                            {
                                        "55001", "Broumov 1"
                            },
            
                            {
                                        "55101", "Jaromer 1"
                            },
            
                            {
                                        "55102", "Jaromer 3"
                            },
            
                            {
                                        "55201", "Dolany u Jaromere"
                            },
            
                            {
                                        "55203", "Ceská Skalice"
                            },
            
                            {
                                        "55204", "Chvalkovice v Cechách"
                            },
            
                            {
                                        "55205", "Horicky"
                            },
            
                            {
                                        "55211", "Velichovky"
                            },
            
                            {
                                        "55212", "Hermanice nad Labem"
                            },
            
                            {
                                        "55221", "Rasošky"
                            },
            
                            {
                                        "55222", "Jasenná"
                            },
            
                            {
                                        "55224", "Velká Jesenice"
                            },
            
                            {
                                        "55225", "Rychnovek"
                            },
            
                            {
                                        "56002", "Ceská Trebová 2"
                            },
            
                            {
                                        "56101", "Hnátnice"
                            },
            
                            {
                                        "56102", "Dolní Dobrouc"
                            },
            
                            {
                                        "56112", "Brandýs nad Orlicí"
                            },
            
                            {
                                        "56113", "Sudslava"
                            },
            
                            {
                                        "56114", "Ceské Libchavy"
                            },
            
                            {
                                        "56115", "Sopotnice"
                            },
            
                            {
                                        "56116", "Libchavy"
                            },
            
                            {
                                        "56117", "Dlouhá Trebová"
                            },
            
                            {
                                        "56118", "Nemcice u Ceské Trebové"
                            },
            
                            {
                                        "56122", "Ostrov u Lanškrouna"
                            },
            
                            {
                                        "56123", "Damníkov"
                            },
            
                            {
                                        "56124", "Trebovice u Lanškrouna"
                            },
            
                            {
                                        "56125", "Rudoltice"
                            },
            
                            {
                                        "56131", "Tatenice"
                            },
            
                            {
                                        "56132", "Cotkytle"
                            },
            
                            {
                                        "56133", "Horní Hermanice v Cechách"
                            },
            
                            {
                                        "56134", "Výprachtice"
                            },
            
                            {
                                        "56141", "Retová"
                            },
            
                            {
                                        "56151", "Letohrad"
                            },
            
                            {
                                        "56152", "Vermerovice"
                            },
            
                            {
                                        "56153", "Dolní Cermná"
                            },
            
                            {
                                        "56154", "Bystrec"
                            },
            
                            {
                                        "56155", "Orlicky"
                            },
            
                            {
                                        "56156", "Horní Cermná"
                            },
            
                            {
                                        "56161", "Cervená Voda 1"
                            },
            
                            {
                                        "56162", "Cervená Voda 3"
                            },
            
                            {
                                        "56163", "Nekor"
                            },
            
                            {
                                        "56164", "Jablonné nad Orlicí"
                            },
            
                            {
                                        "56165", "Jamné nad Orlicí"
                            },
            
                            {
                                        "56166", "Techonín"
                            },
            
                            {
                                        "56167", "Mladkov"
                            },
            
                            {
                                        "56168", "Lichkov"
                            },
            
                            {
                                        "56169", "Králíky"
                            },
            
                            {
                                        "56170", "Písecná u Žamberka"
                            },
            
                            {
                                        "56181", "Kunvald"
                            },
            
                            {
                                        "56182", "Klášterec nad Orlicí"
                            },
            
                            {
                                        "56184", "Líšnice"
                            },
            
                            {
                                        "56185", "Ceská Rybná u Žamberka"
                            },
            
                            {
                                        "56186", "Záchlumí"
                            },
            
                            {
                                        "56201", "Ústí nad Orlicí 1"
                            },
            
                            {
                                        "56203", "Ústí nad Orlicí 3"
                            },
            
                            {
                                        "56204", "Ústí nad Orlicí 4"
                            },
            
                            {
                                        "56206", "Ústí nad Orlicí 6"
                            },
            
                            {
                                        "56301", "Lanškroun"
                            },
            
                            {
                                        "56401", "Žamberk"
                            },
            
                            {
                                        "56501", "Chocen 1"
                            },
            
                            {
                                        "56542", "Vraclav"
                            },
            
                            {
                                        "56543", "Zámrsk"
                            },
            
                            {
                                        "56544", "Sruby"
                            },
            
                            {
                                        "56552", "Ceské Hermanice"
                            },
            
                            {
                                        "56553", "Sloupnice"
                            },
            
                            {
                                        "56555", "Hrušová u Vysokého Mýta"
                            },
            
                            {
                                        "56601", "Vysoké Mýto"
                            },
            
                            {
                                        "56802", "Svitavy 2"
                            },
            
                            {
                                        "56901", "Hradec nad Svitavou"
                            },
            
                            {
                                        "56902", "Brezová nad Svitavou"
                            },
            
                            {
                                        "56903", "Rozhraní"
                            },
            
                            {
                                        "56904", "Brnenec"
                            },
            
                            {
                                        "56905", "Belá nad Svitavou"
                            },
            
                            {
                                        "56906", "Vítejeves"
                            },
            
                            {
                                        "56907", "Radimer"
                            },
            
                            {
                                        "56911", "Koclírov u Svitav"
                            },
            
                            {
                                        "56912", "Opatov v Cechách"
                            },
            
                            {
                                        "56914", "Vendolí"
                            },
            
                            {
                                        "56921", "Moravská Trebová 3"
                            },
            
                            {
                                        "56922", "Krenov"
                            },
            
                            {
                                        "56923", "Brezina u Moravské Trebové"
                            },
            
                            {
                                        "56924", "Kuncina"
                            },
            
                            {
                                        "56932", "Staré Mesto u Moravské Trebové"
                            },
            
                            {
                                        "56933", "Trebarov"
                            },
            
                            {
                                        "56934", "Rychnov na Morave"
                            },
            
                            {
                                        "56935", "Mladejov na Morave"
                            },
            
                            {
                                        "56941", "Mestecko Trnávka"
                            },
            
                            {
                                        "56942", "Chornice"
                            },
            
                            {
                                        "56943", "Jevícko"
                            },
            
                            {
                                        "56944", "Jaromerice u Jevícka"
                            },
            
                            {
                                        "56946", "Vranová Lhota"
                            },
            
                            {
                                        "56951", "Morašice u Litomyšle"
                            },
            
                            {
                                        "56953", "Cerekvice nad Loucnou"
                            },
            
                            {
                                        "56955", "Janov u Litomyšle"
                            },
            
                            {
                                        "56956", "Cistá u Litomyšle"
                            },
            
                            {
                                        "56957", "Trstenice u Litomyšle"
                            },
            
                            {
                                        "56961", "Dolní Újezd u Litomyšle"
                            },
            
                            {
                                        "56962", "Sebranice u Litomyšle"
                            },
            
                            {
                                        "56963", "Lubná u Policky"
                            },
            
                            {
                                        "56965", "Budislav u Litomyšle"
                            },
            
                            {
                                        "56966", "Jarošov u Litomyšle"
                            },
            
                            {
                                        "56967", "Osík u Litomyšle"
                            },
            
                            {
                                        "56971", "Pomezí"
                            },
            
                            {
                                        "56972", "Rohozná u Policky"
                            },
            
                            {
                                        "56973", "Svojanov"
                            },
            
                            {
                                        "56974", "Trpín"
                            },
            
                            {
                                        "56982", "Borová u Policky"
                            },
            
                            {
                                        "56991", "Jedlová u Policky"
                            },
            
                            {
                                        "56992", "Bystré u Policky"
                            },
            
                            {
                                        "56993", "Korouhev"
                            },
            
                            {
                                        "56994", "Telecí"
                            },
            
                            {
                                        "57001", "Litomyšl"
                            },
            
                            {
                                        "57101", "Moravská Trebová 1"
                            },
            
                            {
                                        "57201", "Policka"
                            },
            
                            {
                                        "58001", "Havlíckuv Brod 1"
                            },
            
                            {
                                        "58221", "Pohled"
                            },
            
                            {
                                        "58222", "Pribyslav"
                            },
            
                            {
                                        "58223", "Havlíckova Borová"
                            },
            
                            {
                                        "58224", "Oudolen"
                            },
            
                            {
                                        "58231", "Okrouhlice"
                            },
            
                            {
                                        "58232", "Lipnice nad Sázavou"
                            },
            
                            {
                                        "58233", "Dolní Mesto"
                            },
            
                            {
                                        "58234", "Krásná Hora u Havlíckova Brodu"
                            },
            
                            {
                                        "58235", "Lucice"
                            },
            
                            {
                                        "58241", "Skuhrov u Havlíckova Brodu"
                            },
            
                            {
                                        "58242", "Kámen u Habru"
                            },
            
                            {
                                        "58243", "Tis u Chotebore"
                            },
            
                            {
                                        "58244", "Sázavka"
                            },
            
                            {
                                        "58245", "Uhelná Príbram"
                            },
            
                            {
                                        "58251", "Šlapanov"
                            },
            
                            {
                                        "58252", "Vežnice u Havlíckova Brodu"
                            },
            
                            {
                                        "58253", "Štoky"
                            },
            
                            {
                                        "58254", "Úsobí"
                            },
            
                            {
                                        "58255", "Herálec u Havlíckova Brodu"
                            },
            
                            {
                                        "58256", "Vež"
                            },
            
                            {
                                        "58257", "Lípa u Havlíckova Brodu"
                            },
            
                            {
                                        "58261", "Ceská Belá"
                            },
            
                            {
                                        "58262", "Sobínov"
                            },
            
                            {
                                        "58263", "Ždírec nad Doubravou"
                            },
            
                            {
                                        "58264", "Horní Studenec"
                            },
            
                            {
                                        "58265", "Slavíkov"
                            },
            
                            {
                                        "58266", "Krucemburk"
                            },
            
                            {
                                        "58271", "Dolní Krupá u Havlíckova Brodu"
                            },
            
                            {
                                        "58272", "Rozsochatec"
                            },
            
                            {
                                        "58273", "Nová Ves u Chotebore"
                            },
            
                            {
                                        "58274", "Jerišno"
                            },
            
                            {
                                        "58276", "Malec"
                            },
            
                            {
                                        "58277", "Libice nad Doubravou"
                            },
            
                            {
                                        "58281", "Habry"
                            },
            
                            {
                                        "58282", "Golcuv Jeníkov"
                            },
            
                            {
                                        "58283", "Vilémov u Golcova Jeníkova"
                            },
            
                            {
                                        "58286", "Leština u Svetlé nad Sázavou"
                            },
            
                            {
                                        "58287", "Cíhošt"
                            },
            
                            {
                                        "58291", "Svetlá nad Sázavou"
                            },
            
                            {
                                        "58292", "Kamenná Lhota"
                            },
            
                            {
                                        "58293", "Kožlí"
                            },
            
                            {
                                        "58294", "Hnevkovice u Ledce nad Sázavou"
                            },
            
                            {
                                        "58301", "Chotebor"
                            },
            
                            {
                                        "58401", "Ledec nad Sázavou"
                            },
            
                            {
                                        "58601", "Jihlava 1"
                            },
            
                            {
                                        "58602", "Jihlava 2"
                            },
            
                            {
                                        "58603", "Jihlava 3"
                            },
            
                            {
                                        "58617", "odd. provozovna centrální sklad Jihlava"
                            },
            
                            {
                                        "58801", "Smrcná"
                            },
            
                            {
                                        "58805", "Dušejov"
                            },
            
                            {
                                        "58811", "Strítež u Jihlavy"
                            },
            
                            {
                                        "58812", "Dobronín"
                            },
            
                            {
                                        "58813", "Polná"
                            },
            
                            {
                                        "58821", "Velký Beranov"
                            },
            
                            {
                                        "58822", "Luka nad Jihlavou"
                            },
            
                            {
                                        "58823", "Kamenice u Jihlavy"
                            },
            
                            {
                                        "58824", "Rehorov"
                            },
            
                            {
                                        "58825", "Jersín"
                            },
            
                            {
                                        "58826", "Zhor u Jihlavy"
                            },
            
                            {
                                        "58827", "Jamné u Jihlavy"
                            },
            
                            {
                                        "58831", "Puklice"
                            },
            
                            {
                                        "58832", "Brtnice"
                            },
            
                            {
                                        "58833", "Stonarov"
                            },
            
                            {
                                        "58834", "Dlouhá Brtnice"
                            },
            
                            {
                                        "58835", "Vílanec"
                            },
            
                            {
                                        "58841", "Vyskytná nad Jihlavou"
                            },
            
                            {
                                        "58842", "Vetrný Jeníkov"
                            },
            
                            {
                                        "58844", "Rohozná u Jihlavy"
                            },
            
                            {
                                        "58845", "Dolní Cerekev"
                            },
            
                            {
                                        "58851", "Batelov"
                            },
            
                            {
                                        "58852", "Horní Dubenky"
                            },
            
                            {
                                        "58854", "Mrákotín"
                            },
            
                            {
                                        "58856", "Telc"
                            },
            
                            {
                                        "58861", "Kostelec u Jihlavy"
                            },
            
                            {
                                        "58862", "Urbanov"
                            },
            
                            {
                                        "58864", "Krasonice"
                            },
            
                            {
                                        "58865", "Nová Ríše"
                            },
            
                            {
                                        "58866", "Rozsec"
                            },
            
                            {
                                        "58867", "Stará Ríše"
                            },
            
                            {
                                        "58901", "Trešt"
                            },
            
                            {
                                        "59101", "Ždár nad Sázavou 1"
                            },
            
                            {
                                        "59102", "Ždár nad Sázavou 2"
                            },
            
                            {
                                        "59201", "Herálec pod Žákovou horou"
                            },
            
                            {
                                        "59202", "Svratka"
                            },
            
                            {
                                        "59203", "Snežné"
                            },
            
                            {
                                        "59204", "Fryšava pod Žákovou horou"
                            },
            
                            {
                                        "59211", "Velká Losenice"
                            },
            
                            {
                                        "59212", "Nížkov"
                            },
            
                            {
                                        "59213", "Bohdalov"
                            },
            
                            {
                                        "59214", "Nové Veselí"
                            },
            
                            {
                                        "59221", "Škrdlovice"
                            },
            
                            {
                                        "59222", "Vojnuv Mestec"
                            },
            
                            {
                                        "59231", "Nové Mesto na Morave"
                            },
            
                            {
                                        "59232", "Jámy"
                            },
            
                            {
                                        "59233", "Radešínská Svratka"
                            },
            
                            {
                                        "59241", "Dalecín"
                            },
            
                            {
                                        "59242", "Jimramov"
                            },
            
                            {
                                        "59244", "Vecov"
                            },
            
                            {
                                        "59245", "Lísek u Bystrice nad Pernštejnem"
                            },
            
                            {
                                        "59251", "Dolní Rožínka"
                            },
            
                            {
                                        "59252", "Rožná"
                            },
            
                            {
                                        "59253", "Strážek"
                            },
            
                            {
                                        "59254", "Moravec"
                            },
            
                            {
                                        "59255", "Bobrová"
                            },
            
                            {
                                        "59256", "Zvole nad Pernštejnem"
                            },
            
                            {
                                        "59257", "Rozsochy"
                            },
            
                            {
                                        "59261", "Doubravník"
                            },
            
                            {
                                        "59262", "Nedvedice"
                            },
            
                            {
                                        "59263", "Štepánov nad Svratkou"
                            },
            
                            {
                                        "59264", "Prosetín u Bystrice nad Pernštejnem"
                            },
            
                            {
                                        "59265", "Rovecné"
                            },
            
                            {
                                        "59266", "Vír"
                            },
            
                            {
                                        "59301", "Bystrice nad Pernštejnem"
                            },
            
                            {
                                        "59401", "Velké Mezirící"
                            },
            
                            {
                                        "59441", "Uhrínov"
                            },
            
                            {
                                        "59442", "Merín"
                            },
            
                            {
                                        "59444", "Radostín nad Oslavou"
                            },
            
                            {
                                        "59445", "Ostrov nad Oslavou"
                            },
            
                            {
                                        "59451", "Križanov"
                            },
            
                            {
                                        "59452", "Orechov u Velkého Mezirící"
                            },
            
                            {
                                        "59453", "Osová Bítýška"
                            },
            
                            {
                                        "59454", "Kroví"
                            },
            
                            {
                                        "59455", "Dolní Loucky"
                            },
            
                            {
                                        "59456", "Ždárec"
                            },
            
                            {
                                        "59457", "Vidonín"
                            },
            
                            {
                                        "59461", "Bory"
                            },
            
                            {
                                        "59501", "Velká Bíteš"
                            },
            
                            {
                                        "60200", "Brno 2"
                            },
            
                            {
                                        "60300", "Brno 3"
                            },
            
                            {
                                        "61200", "Brno 12"
                            },
            
                            {
                                        "61300", "Brno 13"
                            },
            
                            {
                                        "61400", "Brno 14"
                            },
            
                            {
                                        "61500", "Brno 15"
                            },
            
                            {
                                        "61600", "Brno 16"
                            },
            
                            {
                                        "61700", "Brno 17"
                            },
            
                            {
                                        "61800", "Brno 18"
                            },
            
                            {
                                        "61900", "Brno 19"
                            },
            
                            {
                                        "62000", "Brno 20"
                            },
            
                            {
                                        "62100", "Brno 21"
                            },
            
                            {
                                        "62300", "Brno 23"
                            },
            
                            {
                                        "62400", "Brno 24"
                            },
            
                            {
                                        "62500", "Brno 25"
                            },
            
                            {
                                        "62700", "Brno 27"
                            },
            
                            {
                                        "62800", "Brno 28"
                            },
            
                            {
                                        "63400", "Brno 34"
                            },
            
                            {
                                        "63500", "Brno 35"
                            },
            
                            {
                                        "63600", "Brno 36"
                            },
            
                            {
                                        "63700", "Brno 37"
                            },
            
                            {
                                        "63800", "Brno 38"
                            },
            
                            {
                                        "63900", "Brno 39"
                            },
            
                            {
                                        "64100", "Brno 41"
                            },
            
                            {
                                        "64200", "Brno 42"
                            },
            
                            {
                                        "64300", "Brno 43"
                            },
            
                            {
                                        "64400", "Brno 44"
                            },
            
                            {
                                        "64700", "Brno 47"
                            },
            
                            {
                                        "66401", "Bílovice nad Svitavou"
                            },
            
                            {
                                        "66402", "Ochoz u Brna"
                            },
            
                            {
                                        "66403", "Podolí u Brna"
                            },
            
                            {
                                        "66404", "Mokrá"
                            },
            
                            {
                                        "66405", "Tvarožná"
                            },
            
                            {
                                        "66406", "Vinicné Šumice"
                            },
            
                            {
                                        "66407", "Pozorice"
                            },
            
                            {
                                        "66408", "Blažovice"
                            },
            
                            {
                                        "66411", "Zbýšov u Brna"
                            },
            
                            {
                                        "66412", "Oslavany"
                            },
            
                            {
                                        "66417", "Tetcice"
                            },
            
                            {
                                        "66423", "Cebín"
                            },
            
                            {
                                        "66424", "Drásov"
                            },
            
                            {
                                        "66431", "Lelekovice"
                            },
            
                            {
                                        "66432", "Vranov u Brna"
                            },
            
                            {
                                        "66434", "Kurim"
                            },
            
                            {
                                        "66441", "Troubsko"
                            },
            
                            {
                                        "66442", "Modrice"
                            },
            
                            {
                                        "66443", "Želešice"
                            },
            
                            {
                                        "66444", "Orechov u Brna"
                            },
            
                            {
                                        "66446", "Prštice u Brna"
                            },
            
                            {
                                        "66447", "Strelice u Brna"
                            },
            
                            {
                                        "66448", "Moravany u Brna"
                            },
            
                            {
                                        "66449", "Ostopovice"
                            },
            
                            {
                                        "66451", "Šlapanice u Brna"
                            },
            
                            {
                                        "66452", "Sokolnice"
                            },
            
                            {
                                        "66453", "Újezd u Brna"
                            },
            
                            {
                                        "66454", "Tešany"
                            },
            
                            {
                                        "66455", "Moutnice"
                            },
            
                            {
                                        "66456", "Blucina"
                            },
            
                            {
                                        "66457", "Menín"
                            },
            
                            {
                                        "66458", "Prace"
                            },
            
                            {
                                        "66459", "Telnice u Brna"
                            },
            
                            {
                                        "66461", "Rajhrad"
                            },
            
                            {
                                        "66462", "Hrušovany u Brna"
                            },
            
                            {
                                        "66463", "Žabcice"
                            },
            
                            {
                                        "66464", "Dolní Kounice"
                            },
            
                            {
                                        "66465", "Malešovice"
                            },
            
                            {
                                        "66466", "Nemcicky u Židlochovic"
                            },
            
                            {
                                        "66467", "Syrovice"
                            },
            
                            {
                                        "66471", "Veverská Bítýška"
                            },
            
                            {
                                        "66475", "Deblín"
                            },
            
                            {
                                        "66481", "Ostrovacice"
                            },
            
                            {
                                        "66482", "Rícany u Brna"
                            },
            
                            {
                                        "66483", "Domašov u Brna"
                            },
            
                            {
                                        "66484", "Zastávka u Brna"
                            },
            
                            {
                                        "66491", "Ivancice"
                            },
            
                            {
                                        "66501", "Rosice u Brna"
                            },
            
                            {
                                        "66601", "Tišnov 1"
                            },
            
                            {
                                        "66602", "Predklášterí"
                            },
            
                            {
                                        "66603", "Tišnov 3"
                            },
            
                            {
                                        "66701", "Židlochovice"
                            },
            
                            {
                                        "66902", "Znojmo 2"
                            },
            
                            {
                                        "66904", "Znojmo 4"
                            },
            
                            {
                                        "67101", "Citonice"
                            },
            
                            {
                                        "67102", "Šumná"
                            },
            
                            {
                                        "67103", "Vranov nad Dyjí"
                            },
            
                            {
                                        "67106", "Šafov"
                            },
            
                            {
                                        "67107", "Uhercice u Znojma"
                            },
            
                            {
                                        "67110", "Výdejní místo Bítov"
                            },
            
                            {
                                        "67122", "Šatov"
                            },
            
                            {
                                        "67124", "Vrbovec"
                            },
            
                            {
                                        "67125", "Hodonice"
                            },
            
                            {
                                        "67126", "Dyjákovice"
                            },
            
                            {
                                        "67127", "Hrádek u Znojma"
                            },
            
                            {
                                        "67128", "Jaroslavice"
                            },
            
                            {
                                        "67129", "Strachotice"
                            },
            
                            {
                                        "67131", "Únanov"
                            },
            
                            {
                                        "67132", "Plavec u Znojma"
                            },
            
                            {
                                        "67133", "Mikulovice u Znojma"
                            },
            
                            {
                                        "67134", "Horní Dunajovice"
                            },
            
                            {
                                        "67138", "Višnové u Znojma"
                            },
            
                            {
                                        "67139", "Beharovice"
                            },
            
                            {
                                        "67140", "Tavíkovice"
                            },
            
                            {
                                        "67142", "Vémyslice"
                            },
            
                            {
                                        "67151", "Kravsko"
                            },
            
                            {
                                        "67152", "Hluboké Mašuvky"
                            },
            
                            {
                                        "67153", "Jevišovice"
                            },
            
                            {
                                        "67154", "Hostim"
                            },
            
                            {
                                        "67155", "Blížkovice"
                            },
            
                            {
                                        "67156", "Grešlové Mýto"
                            },
            
                            {
                                        "67161", "Prosimerice"
                            },
            
                            {
                                        "67162", "Oleksovice"
                            },
            
                            {
                                        "67163", "Lechovice"
                            },
            
                            {
                                        "67164", "Božice"
                            },
            
                            {
                                        "67165", "Brežany u Znojma"
                            },
            
                            {
                                        "67167", "Hrušovany nad Jevišovkou"
                            },
            
                            {
                                        "67168", "Hrabetice"
                            },
            
                            {
                                        "67169", "Hevlín"
                            },
            
                            {
                                        "67171", "Hosteradice"
                            },
            
                            {
                                        "67172", "Miroslav"
                            },
            
                            {
                                        "67173", "Tulešice"
                            },
            
                            {
                                        "67175", "Lodenice u Moravského Krumlova"
                            },
            
                            {
                                        "67176", "Olbramovice u Moravského Krumlova"
                            },
            
                            {
                                        "67177", "Branišovice"
                            },
            
                            {
                                        "67178", "Jirice u Miroslavi"
                            },
            
                            {
                                        "67181", "Znojmo 5"
                            },
            
                            {
                                        "67182", "Dobšice"
                            },
            
                            {
                                        "67201", "Moravský Krumlov"
                            },
            
                            {
                                        "67401", "Trebíc 1"
                            },
            
                            {
                                        "67501", "Vladislav"
                            },
            
                            {
                                        "67502", "Konešín"
                            },
            
                            {
                                        "67503", "Budišov u Trebíce"
                            },
            
                            {
                                        "67504", "Hodov"
                            },
            
                            {
                                        "67505", "Rudíkov"
                            },
            
                            {
                                        "67506", "Benetice"
                            },
            
                            {
                                        "67507", "Cechtín"
                            },
            
                            {
                                        "67508", "Kouty u Trebíce"
                            },
            
                            {
                                        "67521", "Okríšky"
                            },
            
                            {
                                        "67522", "Starec"
                            },
            
                            {
                                        "67523", "Kojetice na Morave"
                            },
            
                            {
                                        "67524", "Cáslavice"
                            },
            
                            {
                                        "67525", "Rokytnice nad Rokytnou"
                            },
            
                            {
                                        "67526", "Želetava"
                            },
            
                            {
                                        "67527", "Predín"
                            },
            
                            {
                                        "67528", "Opatov na Morave"
                            },
            
                            {
                                        "67529", "Knežice u Trebíce"
                            },
            
                            {
                                        "67531", "Jemnice"
                            },
            
                            {
                                        "67532", "Trebelovice"
                            },
            
                            {
                                        "67533", "Dešov"
                            },
            
                            {
                                        "67534", "Police u Jemnice"
                            },
            
                            {
                                        "67541", "Nové Syrovice"
                            },
            
                            {
                                        "67542", "Budkov"
                            },
            
                            {
                                        "67543", "Domamil"
                            },
            
                            {
                                        "67544", "Lesonice"
                            },
            
                            {
                                        "67545", "Šebkovice"
                            },
            
                            {
                                        "67550", "Dukovany-elektrárna"
                            },
            
                            {
                                        "67551", "Jaromerice nad Rokytnou"
                            },
            
                            {
                                        "67552", "Lipník u Hrotovic"
                            },
            
                            {
                                        "67553", "Valec u Hrotovic"
                            },
            
                            {
                                        "67554", "Dalešice"
                            },
            
                            {
                                        "67555", "Hrotovice"
                            },
            
                            {
                                        "67556", "Dukovany"
                            },
            
                            {
                                        "67557", "Rouchovany"
                            },
            
                            {
                                        "67559", "Radkovice u Hrotovic"
                            },
            
                            {
                                        "67560", "Mysliborice"
                            },
            
                            {
                                        "67571", "Námešt nad Oslavou"
                            },
            
                            {
                                        "67573", "Rapotice"
                            },
            
                            {
                                        "67574", "Brezník"
                            },
            
                            {
                                        "67575", "Mohelno"
                            },
            
                            {
                                        "67576", "Hartvíkovice"
                            },
            
                            {
                                        "67577", "Kramolín-vodní dílo"
                            },
            
                            {
                                        "67578", "Cikov"
                            },
            
                            {
                                        "67579", "Tasov"
                            },
            
                            {
                                        "67602", "Moravské Budejovice 2"
                            },
            
                            {
                                        "67801", "Blansko 1"
                            },
            
                            {
                                        "67901", "Skalice nad Svitavou"
                            },
            
                            {
                                        "67902", "Rájec-Jestrebí"
                            },
            
                            {
                                        "67903", "Olomucany"
                            },
            
                            {
                                        "67904", "Adamov 1"
                            },
            
                            {
                                        "67905", "Krtiny"
                            },
            
                            {
                                        "67906", "Jedovnice"
                            },
            
                            {
                                        "67907", "Kotvrdovice"
                            },
            
                            {
                                        "67911", "Doubravice nad Svitavou"
                            },
            
                            {
                                        "67913", "Sloup v Moravském Krasu"
                            },
            
                            {
                                        "67914", "Ostrov u Macochy"
                            },
            
                            {
                                        "67915", "Lipovec u Blanska"
                            },
            
                            {
                                        "67921", "Cerná Hora"
                            },
            
                            {
                                        "67922", "Lipuvka"
                            },
            
                            {
                                        "67923", "Lomnice u Tišnova"
                            },
            
                            {
                                        "67924", "Výdejní místo Unín u Tišnova"
                            },
            
                            {
                                        "67931", "Sebranice u Boskovic"
                            },
            
                            {
                                        "67932", "Svitávka"
                            },
            
                            {
                                        "67933", "Vísky u Letovic"
                            },
            
                            {
                                        "67934", "Knínice u Boskovic"
                            },
            
                            {
                                        "67935", "Šebetov"
                            },
            
                            {
                                        "67936", "Vanovice"
                            },
            
                            {
                                        "67937", "Borotín u Boskovic"
                            },
            
                            {
                                        "67938", "Cetkovice"
                            },
            
                            {
                                        "67939", "Úsobrno"
                            },
            
                            {
                                        "67951", "Nemcice u Boskovic"
                            },
            
                            {
                                        "67952", "Ždárná"
                            },
            
                            {
                                        "67953", "Benešov u Boskovic"
                            },
            
                            {
                                        "67961", "Letovice"
                            },
            
                            {
                                        "67962", "Kretín"
                            },
            
                            {
                                        "67963", "Velké Opatovice"
                            },
            
                            {
                                        "67971", "Lysice"
                            },
            
                            {
                                        "67972", "Kunštát na Morave"
                            },
            
                            {
                                        "67973", "Rozsec nad Kunštátem"
                            },
            
                            {
                                        "67974", "Olešnice na Morave"
                            },
            
                            {
                                        "67975", "Cernovice u Boskovic"
                            },
            
                            {
                                        "67976", "Drnovice u Lysic"
                            },
            
                            {
                                        "68001", "Boskovice"
                            },
            
                            {
                                        "68201", "Vyškov 1"
                            },
            
                            {
                                        "68301", "Rousínov u Vyškova"
                            },
            
                            {
                                        "68303", "Lulec"
                            },
            
                            {
                                        "68304", "Drnovice"
                            },
            
                            {
                                        "68305", "Racice-Pístovice"
                            },
            
                            {
                                        "68308", "Studnice u Vyškova"
                            },
            
                            {
                                        "68321", "Pustimer"
                            },
            
                            {
                                        "68323", "Ivanovice na Hané"
                            },
            
                            {
                                        "68333", "Nesovice"
                            },
            
                            {
                                        "68334", "Nemotice"
                            },
            
                            {
                                        "68335", "Letonice u Vyškova"
                            },
            
                            {
                                        "68341", "Bohdalice"
                            },
            
                            {
                                        "68351", "Holubice"
                            },
            
                            {
                                        "68352", "Krenovice u Slavkova"
                            },
            
                            {
                                        "68354", "Otnice"
                            },
            
                            {
                                        "68401", "Slavkov u Brna"
                            },
            
                            {
                                        "68501", "Bucovice"
                            },
            
                            {
                                        "68601", "Uherské Hradište 1"
                            },
            
                            {
                                        "68603", "Staré Mesto u Uherského Hradište 3"
                            },
            
                            {
                                        "68604", "Kunovice"
                            },
            
                            {
                                        "68605", "Uherské Hradište 5"
                            },
            
                            {
                                        "68606", "Uherské Hradište 6"
                            },
            
                            {
                                        "68703", "Babice u Uherského Hradište"
                            },
            
                            {
                                        "68704", "Traplice"
                            },
            
                            {
                                        "68705", "Jalubí"
                            },
            
                            {
                                        "68706", "Velehrad"
                            },
            
                            {
                                        "68707", "Tupesy"
                            },
            
                            {
                                        "68708", "Buchlovice"
                            },
            
                            {
                                        "68709", "Boršice u Buchlovic"
                            },
            
                            {
                                        "68710", "Zlechov"
                            },
            
                            {
                                        "68711", "Topolná"
                            },
            
                            {
                                        "68712", "Bílovice u Uherského Hradište"
                            },
            
                            {
                                        "68713", "Brezolupy"
                            },
            
                            {
                                        "68722", "Ostrožská Nová Ves"
                            },
            
                            {
                                        "68723", "Ostrožská Lhota"
                            },
            
                            {
                                        "68724", "Uherský Ostroh"
                            },
            
                            {
                                        "68725", "Hluk"
                            },
            
                            {
                                        "68731", "Šumice"
                            },
            
                            {
                                        "68732", "Nezdenice"
                            },
            
                            {
                                        "68733", "Hradcovice"
                            },
            
                            {
                                        "68734", "Uherský Brod 3"
                            },
            
                            {
                                        "68737", "Polešovice"
                            },
            
                            {
                                        "68738", "Nedakonice"
                            },
            
                            {
                                        "68741", "Medlovice"
                            },
            
                            {
                                        "68742", "Osvetimany"
                            },
            
                            {
                                        "68751", "Nivnice"
                            },
            
                            {
                                        "68752", "Korytná"
                            },
            
                            {
                                        "68753", "Suchá Loz"
                            },
            
                            {
                                        "68754", "Bánov u Uherského Brodu"
                            },
            
                            {
                                        "68755", "Bystrice pod Lopeníkem"
                            },
            
                            {
                                        "68756", "Prakšice"
                            },
            
                            {
                                        "68761", "Vlcnov"
                            },
            
                            {
                                        "68762", "Dolní Nemcí"
                            },
            
                            {
                                        "68763", "Boršice u Blatnice"
                            },
            
                            {
                                        "68764", "Horní Nemcí"
                            },
            
                            {
                                        "68765", "Strání"
                            },
            
                            {
                                        "68766", "Kvetná"
                            },
            
                            {
                                        "68767", "Brezová u Uherského Brodu"
                            },
            
                            {
                                        "68771", "Bojkovice"
                            },
            
                            {
                                        "68774", "Starý Hrozenkov"
                            },
            
                            {
                                        "68801", "Uherský Brod 1"
                            },
            
                            {
                                        "69002", "Breclav 2"
                            },
            
                            {
                                        "69003", "Breclav 3"
                            },
            
                            {
                                        "69006", "Breclav 6"
                            },
            
                            {
                                        "69007", "Depo Breclav 70"
                            },
            
                            {
                                        "69101", "Moravský Žižkov"
                            },
            
                            {
                                        "69102", "Velké Bílovice"
                            },
            
                            {
                                        "69103", "Rakvice"
                            },
            
                            {
                                        "69104", "Prítluky"
                            },
            
                            {
                                        "69105", "Zajecí"
                            },
            
                            {
                                        "69106", "Velké Pavlovice"
                            },
            
                            {
                                        "69107", "Nemcicky u Breclavi"
                            },
            
                            {
                                        "69108", "Boretice u Hustopecí"
                            },
            
                            {
                                        "69109", "Vrbice u Breclave"
                            },
            
                            {
                                        "69110", "Kobylí na Morave"
                            },
            
                            {
                                        "69111", "Brumovice na Morave"
                            },
            
                            {
                                        "69112", "Boleradice"
                            },
            
                            {
                                        "69121", "Sedlec u Mikulova"
                            },
            
                            {
                                        "69122", "Pasohlávky"
                            },
            
                            {
                                        "69123", "Pohorelice"
                            },
            
                            {
                                        "69124", "Pribice"
                            },
            
                            {
                                        "69125", "Vranovice"
                            },
            
                            {
                                        "69126", "Pouzdrany"
                            },
            
                            {
                                        "69127", "Popice"
                            },
            
                            {
                                        "69129", "Dolní Vestonice"
                            },
            
                            {
                                        "69130", "Vlasatice"
                            },
            
                            {
                                        "69141", "Breclav 4"
                            },
            
                            {
                                        "69142", "Valtice"
                            },
            
                            {
                                        "69143", "Hlohovec u Breclave"
                            },
            
                            {
                                        "69144", "Lednice na Morave"
                            },
            
                            {
                                        "69145", "Podivín"
                            },
            
                            {
                                        "69146", "Ladná"
                            },
            
                            {
                                        "69151", "Lanžhot"
                            },
            
                            {
                                        "69152", "Kostice u Breclave"
                            },
            
                            {
                                        "69153", "Tvrdonice"
                            },
            
                            {
                                        "69154", "Týnec u Breclave"
                            },
            
                            {
                                        "69155", "Moravská Nová Ves"
                            },
            
                            {
                                        "69156", "Hrušky"
                            },
            
                            {
                                        "69162", "Uhercice u Hustopecí"
                            },
            
                            {
                                        "69163", "Velké Nemcice"
                            },
            
                            {
                                        "69164", "Nosislav"
                            },
            
                            {
                                        "69165", "Krepice u Hustopecí"
                            },
            
                            {
                                        "69167", "Šakvice"
                            },
            
                            {
                                        "69171", "Diváky"
                            },
            
                            {
                                        "69172", "Klobouky u Brna"
                            },
            
                            {
                                        "69173", "Krumvír"
                            },
            
                            {
                                        "69174", "Velké Hosterádky"
                            },
            
                            {
                                        "69175", "Borkovany"
                            },
            
                            {
                                        "69176", "Šitborice"
                            },
            
                            {
                                        "69181", "Brezí u Mikulova"
                            },
            
                            {
                                        "69182", "Novosedly na Morave"
                            },
            
                            {
                                        "69183", "Drnholec"
                            },
            
                            {
                                        "69185", "Dolní Dunajovice"
                            },
            
                            {
                                        "69186", "Perná"
                            },
            
                            {
                                        "69188", "Milovice u Mikulova"
                            },
            
                            {
                                        "69189", "Bulhary"
                            },
            
                            {
                                        "69201", "Mikulov na Morave"
                            },
            
                            {
                                        "69301", "Hustopece u Brna"
                            },
            
                            {
                                        "69501", "Hodonín 1"
                            },
            
                            {
                                        "69601", "Rohatec"
                            },
            
                            {
                                        "69602", "Ratíškovice"
                            },
            
                            {
                                        "69603", "Dubnany"
                            },
            
                            {
                                        "69604", "Svatoborice"
                            },
            
                            {
                                        "69605", "Milotice u Kyjova"
                            },
            
                            {
                                        "69606", "Vacenovice"
                            },
            
                            {
                                        "69611", "Mutenice"
                            },
            
                            {
                                        "69612", "Hovorany"
                            },
            
                            {
                                        "69613", "Šardice"
                            },
            
                            {
                                        "69614", "Cejc"
                            },
            
                            {
                                        "69615", "Cejkovice"
                            },
            
                            {
                                        "69616", "Starý Poddvorov"
                            },
            
                            {
                                        "69617", "Dolní Bojanovice"
                            },
            
                            {
                                        "69618", "Lužice u Hodonína"
                            },
            
                            {
                                        "69619", "Mikulcice"
                            },
            
                            {
                                        "69621", "Prušánky"
                            },
            
                            {
                                        "69631", "Bukovany u Hodonína"
                            },
            
                            {
                                        "69632", "Ždánice"
                            },
            
                            {
                                        "69633", "Archlebov"
                            },
            
                            {
                                        "69634", "Žarošice"
                            },
            
                            {
                                        "69635", "Damborice"
                            },
            
                            {
                                        "69636", "Násedlovice"
                            },
            
                            {
                                        "69637", "Želetice u Kyjova"
                            },
            
                            {
                                        "69638", "Strážovice"
                            },
            
                            {
                                        "69639", "Lovcice u Kyjova"
                            },
            
                            {
                                        "69641", "Vlkoš u Kyjova"
                            },
            
                            {
                                        "69642", "Vracov"
                            },
            
                            {
                                        "69647", "Žeravice"
                            },
            
                            {
                                        "69648", "Ježov"
                            },
            
                            {
                                        "69649", "Žádovice"
                            },
            
                            {
                                        "69650", "Moravany u Kyjova"
                            },
            
                            {
                                        "69651", "Kostelec u Kyjova"
                            },
            
                            {
                                        "69655", "Kyjov 3"
                            },
            
                            {
                                        "69661", "Vnorovy"
                            },
            
                            {
                                        "69662", "Strážnice"
                            },
            
                            {
                                        "69663", "Hroznová Lhota"
                            },
            
                            {
                                        "69664", "Kneždub"
                            },
            
                            {
                                        "69665", "Petrov u Hodonína"
                            },
            
                            {
                                        "69666", "Sudomerice nad Moravou"
                            },
            
                            {
                                        "69667", "Radejov u Hodonína"
                            },
            
                            {
                                        "69671", "Blatnice pod Svatým Antonínkem"
                            },
            
                            {
                                        "69672", "Lipov"
                            },
            
                            {
                                        "69673", "Hrubá Vrbka"
                            },
            
                            {
                                        "69674", "Velká nad Velickou"
                            },
            
                            {
                                        "69676", "Louka nad Velickou"
                            },
            
                            {
                                        "69681", "Bzenec"
                            },
            
                            {
                                        "69683", "Domanín"
                            },
            
                            {
                                        "69684", "Temice u Hodonína"
                            },
            
                            {
                                        "69685", "Moravský Písek"
                            },
            
                            {
                                        "69701", "Kyjov 1"
                            },
            
                            {
                                        "69801", "Veselí nad Moravou"
                            },
            
                            {
                                        "70030", "Ostrava 30"
                            },
            
                            {
                                        "70200", "Ostrava 2"
                            },
            
                            {
                                        "70300", "Ostrava 3"
                            },
            
                            {
                                        "70800", "Ostrava 8"
                            },
            
                            {
                                        "70900", "Ostrava 9"
                            },
            
                            {
                                        "71000", "Ostrava 10"
                            },
            
                            {
                                        "71100", "Ostrava 11"
                            },
            
                            {
                                        "71200", "Ostrava 12"
                            },
            
                            {
                                        "71300", "Ostrava 13"
                            },
            
                            {
                                        "71500", "Ostrava 15"
                            },
            
                            {
                                        "71600", "Ostrava 16"
                            },
            
                            {
                                        "71700", "Ostrava 17"
                            },
            
                            {
                                        "71800", "Ostrava 18"
                            },
            
                            {
                                        "71900", "Ostrava 19"
                            },
            
                            {
                                        "72000", "Ostrava 20"
                            },
            
                            {
                                        "72100", "Ostrava 21"
                            },
            
                            {
                                        "72200", "Ostrava 22"
                            },
            
                            {
                                        "72300", "Ostrava 23"
                            },
            
                            {
                                        "72400", "Ostrava 24"
                            },
            
                            {
                                        "72525", "Ostrava 25"
                            },
            
                            {
                                        "72526", "Ostrava 26"
                            },
            
                            {
                                        "72527", "Ostrava 27"
                            },
            
                            {
                                        "72528", "Ostrava 28"
                            },
            
                            {
                                        "72529", "Ostrava 29"
                            },
            
                            {
                                        "73301", "Karviná 1"
                            },
            
                            {
                                        "73401", "Karviná 4"
                            },
            
                            {
                                        "73503", "Karviná 3"
                            },
            
                            {
                                        "73506", "Karviná 6"
                            },
            
                            {
                                        "73511", "Orlová 1"
                            },
            
                            {
                                        "73514", "Orlová 4"
                            },
            
                            {
                                        "73531", "Bohumín 3"
                            },
            
                            {
                                        "73532", "Rychvald"
                            },
            
                            {
                                        "73533", "Doubrava"
                            },
            
                            {
                                        "73534", "Stonava"
                            },
            
                            {
                                        "73535", "Horní Suchá"
                            },
            
                            {
                                        "73541", "Petrvald u Karviné"
                            },
            
                            {
                                        "73542", "Terlicko"
                            },
            
                            {
                                        "73543", "Albrechtice u Ceského Tešína"
                            },
            
                            {
                                        "73551", "Bohumín 5"
                            },
            
                            {
                                        "73552", "Bohumín 4"
                            },
            
                            {
                                        "73553", "Dolní Lutyne"
                            },
            
                            {
                                        "73561", "Chotebuz"
                            },
            
                            {
                                        "73562", "Ceský Tešín 6"
                            },
            
                            {
                                        "73564", "Havírov 4"
                            },
            
                            {
                                        "73571", "Detmarovice"
                            },
            
                            {
                                        "73572", "Petrovice u Karviné"
                            },
            
                            {
                                        "73581", "Bohumín 1"
                            },
            
                            {
                                        "73601", "Havírov 1"
                            },
            
                            {
                                        "73701", "Ceský Tešín 1"
                            },
            
                            {
                                        "73801", "Frýdek-Místek 1"
                            },
            
                            {
                                        "73901", "Baška"
                            },
            
                            {
                                        "73904", "Pražmo"
                            },
            
                            {
                                        "73911", "Frýdlant nad Ostravicí"
                            },
            
                            {
                                        "73912", "Celadná"
                            },
            
                            {
                                        "73913", "Kuncice pod Ondrejníkem"
                            },
            
                            {
                                        "73914", "Ostravice"
                            },
            
                            {
                                        "73915", "Staré Hamry"
                            },
            
                            {
                                        "73921", "Paskov"
                            },
            
                            {
                                        "73923", "Stará Ves nad Ondrejnicí"
                            },
            
                            {
                                        "73924", "Krmelín"
                            },
            
                            {
                                        "73925", "Sviadnov"
                            },
            
                            {
                                        "73932", "Vratimov 1"
                            },
            
                            {
                                        "73934", "Šenov u Ostravy"
                            },
            
                            {
                                        "73936", "Sedlište"
                            },
            
                            {
                                        "73937", "Horní Bludovice"
                            },
            
                            {
                                        "73938", "Dolní Domaslavice"
                            },
            
                            {
                                        "73939", "Lucina"
                            },
            
                            {
                                        "73941", "Palkovice"
                            },
            
                            {
                                        "73942", "Frýdek-Místek 8"
                            },
            
                            {
                                        "73943", "Staríc"
                            },
            
                            {
                                        "73944", "Brušperk"
                            },
            
                            {
                                        "73945", "Frycovice"
                            },
            
                            {
                                        "73946", "Hukvaldy"
                            },
            
                            {
                                        "73947", "Kozlovice"
                            },
            
                            {
                                        "73949", "Metylovice"
                            },
            
                            {
                                        "73951", "Dobrá"
                            },
            
                            {
                                        "73953", "Hnojník"
                            },
            
                            {
                                        "73955", "Smilovice u Trince"
                            },
            
                            {
                                        "73959", "Strítež u Ceského Tešína"
                            },
            
                            {
                                        "73961", "Trinec 1"
                            },
            
                            {
                                        "73981", "Milíkov u Jablunkova"
                            },
            
                            {
                                        "73984", "Písek u Jablunkova"
                            },
            
                            {
                                        "73985", "Bukovec"
                            },
            
                            {
                                        "73991", "Jablunkov"
                            },
            
                            {
                                        "73992", "Návsí"
                            },
            
                            {
                                        "73994", "Vendryne"
                            },
            
                            {
                                        "73995", "Bystrice nad Olší"
                            },
            
                            {
                                        "73997", "Hrádek nad Olší"
                            },
            
                            {
                                        "73998", "Mosty u Jablunkova"
                            },
            
                            {
                                        "74101", "Nový Jicín 1"
                            },
            
                            {
                                        "74201", "Suchdol nad Odrou"
                            },
            
                            {
                                        "74213", "Studénka 3"
                            },
            
                            {
                                        "74221", "Koprivnice 1"
                            },
            
                            {
                                        "74231", "Starý Jicín"
                            },
            
                            {
                                        "74233", "Jeseník nad Odrou"
                            },
            
                            {
                                        "74235", "Odry"
                            },
            
                            {
                                        "74236", "Jakubcovice nad Odrou"
                            },
            
                            {
                                        "74237", "Spálov"
                            },
            
                            {
                                        "74242", "Šenov u Nového Jicína"
                            },
            
                            {
                                        "74243", "Pustejov"
                            },
            
                            {
                                        "74245", "Fulnek 1"
                            },
            
                            {
                                        "74247", "Hladké Životice"
                            },
            
                            {
                                        "74251", "Mošnov 1"
                            },
            
                            {
                                        "74253", "Kunín"
                            },
            
                            {
                                        "74254", "Bartošovice na Morave"
                            },
            
                            {
                                        "74255", "Albrechticky"
                            },
            
                            {
                                        "74256", "Sedlnice"
                            },
            
                            {
                                        "74257", "Nový Jicín 6"
                            },
            
                            {
                                        "74258", "Príbor"
                            },
            
                            {
                                        "74260", "Petrvald u Nového Jicína"
                            },
            
                            {
                                        "74265", "Rybí"
                            },
            
                            {
                                        "74266", "Štramberk"
                            },
            
                            {
                                        "74267", "Ženklava"
                            },
            
                            {
                                        "74271", "Hodslavice"
                            },
            
                            {
                                        "74272", "Morkov"
                            },
            
                            {
                                        "74273", "Verovice"
                            },
            
                            {
                                        "74274", "Tichá"
                            },
            
                            {
                                        "74275", "Lichnov u Nového Jicína"
                            },
            
                            {
                                        "74281", "Bravantice"
                            },
            
                            {
                                        "74282", "Jistebník"
                            },
            
                            {
                                        "74283", "Klimkovice"
                            },
            
                            {
                                        "74285", "Vresina u Bílovce"
                            },
            
                            {
                                        "74291", "Velké Albrechtice"
                            },
            
                            {
                                        "74292", "Bílovec 5"
                            },
            
                            {
                                        "74293", "Slatina u Bílovce"
                            },
            
                            {
                                        "74301", "Bílovec 1"
                            },
            
                            {
                                        "74401", "Frenštát pod Radhoštem"
                            },
            
                            {
                                        "74601", "Opava 1"
                            },
            
                            {
                                        "74705", "Opava 5"
                            },
            
                            {
                                        "74706", "Opava 6"
                            },
            
                            {
                                        "74707", "Opava 7"
                            },
            
                            {
                                        "74711", "Kozmice u Hlucína"
                            },
            
                            {
                                        "74714", "Ludgerovice"
                            },
            
                            {
                                        "74715", "Šilherovice"
                            },
            
                            {
                                        "74716", "Hat u Hlucína"
                            },
            
                            {
                                        "74717", "Darkovice"
                            },
            
                            {
                                        "74718", "Píšt"
                            },
            
                            {
                                        "74719", "Bohuslavice u Hlucína"
                            },
            
                            {
                                        "74720", "Vresina u Hlucína"
                            },
            
                            {
                                        "74721", "Kravare u Hlucína"
                            },
            
                            {
                                        "74722", "Dolní Benešov"
                            },
            
                            {
                                        "74723", "Bolatice"
                            },
            
                            {
                                        "74724", "Chuchelná"
                            },
            
                            {
                                        "74725", "Sudice"
                            },
            
                            {
                                        "74727", "Koberice"
                            },
            
                            {
                                        "74728", "Štepánkovice"
                            },
            
                            {
                                        "74731", "Velké Hoštice"
                            },
            
                            {
                                        "74733", "Oldrišov"
                            },
            
                            {
                                        "74735", "Hnevošice"
                            },
            
                            {
                                        "74741", "Hradec nad Moravicí"
                            },
            
                            {
                                        "74743", "Vetrkovice u Vítkova"
                            },
            
                            {
                                        "74744", "Brezová u Vítkova"
                            },
            
                            {
                                        "74745", "Skripov u Opavy"
                            },
            
                            {
                                        "74747", "Vítkov 3"
                            },
            
                            {
                                        "74751", "Steborice"
                            },
            
                            {
                                        "74752", "Hlavnice"
                            },
            
                            {
                                        "74753", "Jakartovice"
                            },
            
                            {
                                        "74754", "Mladecko"
                            },
            
                            {
                                        "74755", "Litultovice"
                            },
            
                            {
                                        "74756", "Dolní Životice"
                            },
            
                            {
                                        "74757", "Slavkov u Opavy"
                            },
            
                            {
                                        "74761", "Radun"
                            },
            
                            {
                                        "74762", "Mokré Lazce"
                            },
            
                            {
                                        "74763", "Hrabyne 1"
                            },
            
                            {
                                        "74764", "Velká Polom"
                            },
            
                            {
                                        "74766", "Dolní Lhota"
                            },
            
                            {
                                        "74767", "Hrabyne 3"
                            },
            
                            {
                                        "74768", "Kyjovice"
                            },
            
                            {
                                        "74769", "Pustá Polom"
                            },
            
                            {
                                        "74770", "Opava 9"
                            },
            
                            {
                                        "74771", "Brumovice u Opavy"
                            },
            
                            {
                                        "74773", "Vávrovice"
                            },
            
                            {
                                        "74774", "Neplachovice"
                            },
            
                            {
                                        "74775", "Velké Heraltice"
                            },
            
                            {
                                        "74781", "Otice"
                            },
            
                            {
                                        "74782", "Štáblovice"
                            },
            
                            {
                                        "74784", "Melc"
                            },
            
                            {
                                        "74786", "Kružberk"
                            },
            
                            {
                                        "74787", "Budišov nad Budišovkou"
                            },
            
                            {
                                        "74791", "Štítina"
                            },
            
                            {
                                        "74792", "Háj ve Slezsku"
                            },
            
                            {
                                        "74794", "Dehylov"
                            },
            
                            {
                                        "74795", "Suché Lazce"
                            },
            
                            {
                                        "74801", "Hlucín"
                            },
            
                            {
                                        "74901", "Vítkov 1"
                            },
            
                            {
                                        "75002", "Prerov 2"
                            },
            
                            {
                                        "75101", "Tovacov"
                            },
            
                            {
                                        "75102", "Troubky nad Becvou"
                            },
            
                            {
                                        "75103", "Brodek u Prerova"
                            },
            
                            {
                                        "75104", "Rokytnice u Prerova"
                            },
            
                            {
                                        "75105", "Kokory"
                            },
            
                            {
                                        "75111", "Radslavice"
                            },
            
                            {
                                        "75114", "Drevohostice"
                            },
            
                            {
                                        "75115", "Domaželice u Prerova"
                            },
            
                            {
                                        "75116", "Želatovice"
                            },
            
                            {
                                        "75117", "Horní Moštenice"
                            },
            
                            {
                                        "75118", "Ríkovice"
                            },
            
                            {
                                        "75119", "Vlkoš u Prerova"
                            },
            
                            {
                                        "75121", "Prosenice"
                            },
            
                            {
                                        "75122", "Osek nad Becvou"
                            },
            
                            {
                                        "75123", "Dolní Újezd u Lipníka nad Becvou"
                            },
            
                            {
                                        "75124", "Prerov 4"
                            },
            
                            {
                                        "75125", "Veselícko u Lipníka nad Becvou"
                            },
            
                            {
                                        "75127", "Výdejní místo Pencice"
                            },
            
                            {
                                        "75131", "Lipník nad Becvou"
                            },
            
                            {
                                        "75144", "Polkovice"
                            },
            
                            {
                                        "75201", "Kojetín"
                            },
            
                            {
                                        "75301", "Hranice 1"
                            },
            
                            {
                                        "75352", "Skalicka u Hranic"
                            },
            
                            {
                                        "75353", "Všechovice"
                            },
            
                            {
                                        "75354", "Sobechleby"
                            },
            
                            {
                                        "75355", "Paršovice"
                            },
            
                            {
                                        "75356", "Opatovice u Hranic"
                            },
            
                            {
                                        "75361", "Hranice 4"
                            },
            
                            {
                                        "75362", "Potštát"
                            },
            
                            {
                                        "75363", "Strítež nad Ludinou"
                            },
            
                            {
                                        "75364", "Belotín"
                            },
            
                            {
                                        "75366", "Hustopece nad Becvou"
                            },
            
                            {
                                        "75367", "Milotice nad Becvou"
                            },
            
                            {
                                        "75368", "Cernotín"
                            },
            
                            {
                                        "75501", "Vsetín 1"
                            },
            
                            {
                                        "75601", "Hovezí"
                            },
            
                            {
                                        "75602", "Huslenky"
                            },
            
                            {
                                        "75603", "Halenkov"
                            },
            
                            {
                                        "75604", "Nový Hrozenkov"
                            },
            
                            {
                                        "75605", "Karolinka"
                            },
            
                            {
                                        "75606", "Velké Karlovice"
                            },
            
                            {
                                        "75607", "Zdechov"
                            },
            
                            {
                                        "75611", "Valašská Polanka"
                            },
            
                            {
                                        "75612", "Horní Lidec"
                            },
            
                            {
                                        "75614", "Francova Lhota"
                            },
            
                            {
                                        "75615", "Lidecko"
                            },
            
                            {
                                        "75621", "Ratibor u Vsetína"
                            },
            
                            {
                                        "75622", "Hoštálková u Vsetína"
                            },
            
                            {
                                        "75623", "Jablunka nad Becvou"
                            },
            
                            {
                                        "75624", "Bystricka"
                            },
            
                            {
                                        "75625", "Ruždka"
                            },
            
                            {
                                        "75627", "Valašská Bystrice"
                            },
            
                            {
                                        "75631", "Liptál"
                            },
            
                            {
                                        "75641", "Lešná"
                            },
            
                            {
                                        "75642", "Choryne"
                            },
            
                            {
                                        "75643", "Kelc"
                            },
            
                            {
                                        "75644", "Loucka u Valašského Mezirící"
                            },
            
                            {
                                        "75645", "Branky"
                            },
            
                            {
                                        "75651", "Zašová"
                            },
            
                            {
                                        "75652", "Strítež nad Becvou"
                            },
            
                            {
                                        "75653", "Vidce"
                            },
            
                            {
                                        "75654", "Zubrí"
                            },
            
                            {
                                        "75655", "Dolní Becva"
                            },
            
                            {
                                        "75656", "Prostrední Becva"
                            },
            
                            {
                                        "75657", "Horní Becva"
                            },
            
                            {
                                        "75661", "Rožnov pod Radhoštem 1"
                            },
            
                            {
                                        "75662", "Hutisko-Solanec"
                            },
            
                            {
                                        "75663", "Valašské Mezirící 3"
                            },
            
                            {
                                        "75701", "Valašské Mezirící 1"
                            },
            
                            {
                                        "76001", "Zlín 1"
                            },
            
                            {
                                        "76005", "Zlín 5"
                            },
            
                            {
                                        "76301", "Myslocovice"
                            },
            
                            {
                                        "76302", "Zlín 4"
                            },
            
                            {
                                        "76307", "Velký Orechov"
                            },
            
                            {
                                        "76311", "Želechovice nad Drevnicí"
                            },
            
                            {
                                        "76312", "Vizovice"
                            },
            
                            {
                                        "76313", "Jasenná u Vizovic"
                            },
            
                            {
                                        "76314", "Zlín 12"
                            },
            
                            {
                                        "76315", "Slušovice"
                            },
            
                            {
                                        "76316", "Fryšták"
                            },
            
                            {
                                        "76317", "Lukov u Zlína"
                            },
            
                            {
                                        "76318", "Trnava u Zlína"
                            },
            
                            {
                                        "76319", "Kašava"
                            },
            
                            {
                                        "76321", "Slavicín"
                            },
            
                            {
                                        "76323", "Dolní Lhota u Luhacovic"
                            },
            
                            {
                                        "76324", "Vlachovice"
                            },
            
                            {
                                        "76325", "Újezd u Valašských Klobouk"
                            },
            
                            {
                                        "76326", "Luhacovice"
                            },
            
                            {
                                        "76331", "Brumov-Bylnice 1"
                            },
            
                            {
                                        "76332", "Nedašov"
                            },
            
                            {
                                        "76333", "Štítná nad Vlárí"
                            },
            
                            {
                                        "76334", "Brumov-Bylnice 3"
                            },
            
                            {
                                        "76341", "Biskupice u Luhacovic"
                            },
            
                            {
                                        "76345", "Brezuvky"
                            },
            
                            {
                                        "76351", "Bohuslavice u Zlína"
                            },
            
                            {
                                        "76361", "Napajedla"
                            },
            
                            {
                                        "76362", "Tlumacov"
                            },
            
                            {
                                        "76363", "Halenkovice"
                            },
            
                            {
                                        "76364", "Spytihnev"
                            },
            
                            {
                                        "76502", "Otrokovice 2"
                            },
            
                            {
                                        "76601", "Valašské Klobouky"
                            },
            
                            {
                                        "76701", "Kromeríž 1"
                            },
            
                            {
                                        "76801", "Jarohnevice"
                            },
            
                            {
                                        "76802", "Zdounky"
                            },
            
                            {
                                        "76803", "Roštín"
                            },
            
                            {
                                        "76804", "Strílky"
                            },
            
                            {
                                        "76805", "Korycany"
                            },
            
                            {
                                        "76811", "Chropyne"
                            },
            
                            {
                                        "76812", "Rataje u Kromeríže"
                            },
            
                            {
                                        "76813", "Litencice"
                            },
            
                            {
                                        "76821", "Kvasice"
                            },
            
                            {
                                        "76823", "Brest"
                            },
            
                            {
                                        "76824", "Hulín"
                            },
            
                            {
                                        "76831", "Zlobice"
                            },
            
                            {
                                        "76832", "Zborovice"
                            },
            
                            {
                                        "76833", "Morkovice-Slížany"
                            },
            
                            {
                                        "76834", "Paclavice"
                            },
            
                            {
                                        "76841", "Bystrice pod Hostýnem 7"
                            },
            
                            {
                                        "76842", "Prusinovice"
                            },
            
                            {
                                        "76843", "Kostelec u Holešova"
                            },
            
                            {
                                        "76845", "Rusava"
                            },
            
                            {
                                        "76852", "Míškovice u Holešova"
                            },
            
                            {
                                        "76861", "Bystrice pod Hostýnem 1"
                            },
            
                            {
                                        "76871", "Rajnochovice"
                            },
            
                            {
                                        "76872", "Chvalcov"
                            },
            
                            {
                                        "76875", "Loukov u Kromeríže"
                            },
            
                            {
                                        "76901", "Holešov"
                            },
            
                            {
                                        "77700", "Velký Týnec 2"
                            },
            
                            {
                                        "77900", "Olomouc 9"
                            },
            
                            {
                                        "78301", "Olomouc 18"
                            },
            
                            {
                                        "78305", "Horní Lodenice"
                            },
            
                            {
                                        "78306", "Domašov nad Bystricí"
                            },
            
                            {
                                        "78313", "Štepánov u Olomouce"
                            },
            
                            {
                                        "78314", "Bohunovice"
                            },
            
                            {
                                        "78316", "Dolany u Olomouce"
                            },
            
                            {
                                        "78321", "Chudobín"
                            },
            
                            {
                                        "78322", "Cholina"
                            },
            
                            {
                                        "78324", "Slavetín u Litovle"
                            },
            
                            {
                                        "78325", "Bouzov"
                            },
            
                            {
                                        "78332", "Náklo"
                            },
            
                            {
                                        "78333", "Príkazy"
                            },
            
                            {
                                        "78335", "Horka nad Moravou"
                            },
            
                            {
                                        "78336", "Krelov-Bruchotín"
                            },
            
                            {
                                        "78342", "Slatinice"
                            },
            
                            {
                                        "78344", "Námešt na Hané"
                            },
            
                            {
                                        "78345", "Senice na Hané"
                            },
            
                            {
                                        "78346", "Tešetice"
                            },
            
                            {
                                        "78347", "Hnevotín"
                            },
            
                            {
                                        "78349", "Lutín"
                            },
            
                            {
                                        "78353", "Velká Bystrice"
                            },
            
                            {
                                        "78354", "Práslavice"
                            },
            
                            {
                                        "78355", "Velký Újezd"
                            },
            
                            {
                                        "78356", "Doloplazy"
                            },
            
                            {
                                        "78357", "Tršice"
                            },
            
                            {
                                        "78361", "Hlubocky 1"
                            },
            
                            {
                                        "78365", "Hlubocky 3"
                            },
            
                            {
                                        "78372", "Velký Týnec 1"
                            },
            
                            {
                                        "78373", "Grygov"
                            },
            
                            {
                                        "78375", "Dub nad Moravou"
                            },
            
                            {
                                        "78383", "Troubelice"
                            },
            
                            {
                                        "78385", "Šumvald u Unicova"
                            },
            
                            {
                                        "78386", "Dlouhá Loucka"
                            },
            
                            {
                                        "78391", "Unicov 1"
                            },
            
                            {
                                        "78396", "Újezd u Unicova"
                            },
            
                            {
                                        "78397", "Paseka u Šternberka"
                            },
            
                            {
                                        "78401", "Litovel"
                            },
            
                            {
                                        "78501", "Šternberk 1"
                            },
            
                            {
                                        "78701", "Šumperk 1"
                            },
            
                            {
                                        "78801", "Oskava"
                            },
            
                            {
                                        "78803", "Nový Malín"
                            },
            
                            {
                                        "78804", "Hrabišín"
                            },
            
                            {
                                        "78805", "Libina"
                            },
            
                            {
                                        "78811", "Loucná nad Desnou"
                            },
            
                            {
                                        "78813", "Vikýrovice"
                            },
            
                            {
                                        "78814", "Rapotín"
                            },
            
                            {
                                        "78815", "Velké Losiny"
                            },
            
                            {
                                        "78816", "Petrov nad Desnou"
                            },
            
                            {
                                        "78820", "Dolní Studénky"
                            },
            
                            {
                                        "78821", "Sudkov"
                            },
            
                            {
                                        "78823", "Jindrichov u Šumperka"
                            },
            
                            {
                                        "78825", "Výdejní místo Branná"
                            },
            
                            {
                                        "78832", "Staré Mesto pod Snežníkem"
                            },
            
                            {
                                        "78833", "Hanušovice"
                            },
            
                            {
                                        "78901", "Zábreh"
                            },
            
                            {
                                        "78961", "Bludov"
                            },
            
                            {
                                        "78962", "Olšany u Šumperka"
                            },
            
                            {
                                        "78963", "Ruda nad Moravou"
                            },
            
                            {
                                        "78964", "Bohdíkov"
                            },
            
                            {
                                        "78969", "Postrelmov"
                            },
            
                            {
                                        "78971", "Leština u Zábreha"
                            },
            
                            {
                                        "78972", "Dubicko"
                            },
            
                            {
                                        "78973", "Úsov"
                            },
            
                            {
                                        "78974", "Rohle"
                            },
            
                            {
                                        "78975", "Brnícko u Zábreha"
                            },
            
                            {
                                        "78982", "Moravicany"
                            },
            
                            {
                                        "78983", "Loštice"
                            },
            
                            {
                                        "78985", "Mohelnice"
                            },
            
                            {
                                        "78991", "Štíty"
                            },
            
                            {
                                        "79001", "Jeseník 1"
                            },
            
                            {
                                        "79051", "Supíkovice"
                            },
            
                            {
                                        "79052", "Velké Kunetice"
                            },
            
                            {
                                        "79053", "Stará Cervená Voda"
                            },
            
                            {
                                        "79054", "Cerná Voda"
                            },
            
                            {
                                        "79055", "Vidnava"
                            },
            
                            {
                                        "79057", "Bernartice u Javorníka"
                            },
            
                            {
                                        "79058", "Velká Kraš"
                            },
            
                            {
                                        "79061", "Lipová-lázne 1"
                            },
            
                            {
                                        "79063", "Lipová-lázne 3"
                            },
            
                            {
                                        "79064", "Vápenná"
                            },
            
                            {
                                        "79065", "Žulová"
                            },
            
                            {
                                        "79069", "Bílá Voda u Javorníka"
                            },
            
                            {
                                        "79070", "Javorník u Jeseníku"
                            },
            
                            {
                                        "79081", "Ceská Ves"
                            },
            
                            {
                                        "79082", "Písecná u Jeseníku"
                            },
            
                            {
                                        "79084", "Mikulovice u Jeseníku 1"
                            },
            
                            {
                                        "79201", "Bruntál 1"
                            },
            
                            {
                                        "79302", "Lomnice u Rýmarova"
                            },
            
                            {
                                        "79303", "Detrichov nad Bystricí"
                            },
            
                            {
                                        "79305", "Moravský Beroun"
                            },
            
                            {
                                        "79312", "Horní Benešov"
                            },
            
                            {
                                        "79315", "Lichnov u Bruntálu"
                            },
            
                            {
                                        "79316", "Zátor"
                            },
            
                            {
                                        "79323", "Karlovice"
                            },
            
                            {
                                        "79324", "Karlova Studánka"
                            },
            
                            {
                                        "79326", "Vrbno pod Pradedem"
                            },
            
                            {
                                        "79331", "Svetlá Hora"
                            },
            
                            {
                                        "79336", "Malá Morávka"
                            },
            
                            {
                                        "79342", "Janovice u Rýmarova"
                            },
            
                            {
                                        "79344", "Horní Mesto"
                            },
            
                            {
                                        "79351", "Bridlicná"
                            },
            
                            {
                                        "79356", "Ryžovište"
                            },
            
                            {
                                        "79368", "Dvorce u Bruntálu"
                            },
            
                            {
                                        "79371", "Holcovice"
                            },
            
                            {
                                        "79374", "Hermanovice"
                            },
            
                            {
                                        "79376", "Zlaté Hory v Jeseníkách"
                            },
            
                            {
                                        "79382", "Tremešná u Krnova"
                            },
            
                            {
                                        "79383", "Jindrichov u Krnova"
                            },
            
                            {
                                        "79384", "Janov u Krnova"
                            },
            
                            {
                                        "79391", "Úvalno"
                            },
            
                            {
                                        "79393", "Brantice"
                            },
            
                            {
                                        "79395", "Mesto Albrechtice"
                            },
            
                            {
                                        "79397", "Slezské Rudoltice"
                            },
            
                            {
                                        "79399", "Osoblaha"
                            },
            
                            {
                                        "79401", "Krnov 1"
                            },
            
                            {
                                        "79501", "Rýmarov"
                            },
            
                            {
                                        "79601", "Prostejov 1"
                            },
            
                            {
                                        "79603", "Prostejov 3"
                            },
            
                            {
                                        "79604", "Prostejov 4"
                            },
            
                            {
                                        "79607", "Prostejov 7"
                            },
            
                            {
                                        "79802", "Mostkovice"
                            },
            
                            {
                                        "79803", "Plumlov"
                            },
            
                            {
                                        "79804", "Urcice"
                            },
            
                            {
                                        "79805", "Myslejovice"
                            },
            
                            {
                                        "79806", "Otaslavice"
                            },
            
                            {
                                        "79807", "Brodek u Prostejova"
                            },
            
                            {
                                        "79808", "Kelcice"
                            },
            
                            {
                                        "79809", "Vresovice"
                            },
            
                            {
                                        "79811", "Prostejov 6"
                            },
            
                            {
                                        "79812", "Kralice na Hané"
                            },
            
                            {
                                        "79813", "Vrbátky"
                            },
            
                            {
                                        "79814", "Olšany u Prostejova"
                            },
            
                            {
                                        "79816", "Celechovice na Hané"
                            },
            
                            {
                                        "79817", "Smržice"
                            },
            
                            {
                                        "79821", "Bedihošt"
                            },
            
                            {
                                        "79823", "Klenovice na Hané"
                            },
            
                            {
                                        "79824", "Pivín"
                            },
            
                            {
                                        "79825", "Dobromilice"
                            },
            
                            {
                                        "79826", "Nezamyslice u Prostejova"
                            },
            
                            {
                                        "79827", "Nemcice nad Hanou"
                            },
            
                            {
                                        "79828", "Morice"
                            },
            
                            {
                                        "79829", "Tištín"
                            },
            
                            {
                                        "79830", "Pavlovice u Kojetína"
                            },
            
                            {
                                        "79841", "Kostelec na Hané"
                            },
            
                            {
                                        "79842", "Lešany u Prostejova"
                            },
            
                            {
                                        "79843", "Ptení"
                            },
            
                            {
                                        "79844", "Stražisko"
                            },
            
                            {
                                        "79845", "Suchdol u Prostejova"
                            },
            
                            {
                                        "79846", "Brodek u Konice"
                            },
            
                            {
                                        "79847", "Horní Štepánov"
                            },
            
                            {
                                        "79848", "Protivanov"
                            },
            
                            {
                                        "79849", "Malé Hradisko"
                            },
            
                            {
                                        "79851", "Premyslovice"
                            },
            
                            {
                                        "79852", "Konice"
                            },
            
                            {
                                        "79853", "Jesenec"
                            },
            
                            {
                                        "79854", "Kladky"
                            },
            
                            {
                                        "79855", "Hvozd u Prostejova"
                            },
            
                            {
                                        "79856", "Bohuslavice u Konice"
                            },
            
                            {
                                        "79857", "Laškov"
                            },
            
                            {
                                        "79858", "Cechy pod Kosírem"
                            },
            
                            {
                                        "79861", "Drahany"
                            },
            
                            {
                                        "79862", "Rozstání"
                            },
            }
            ;
        }
    }
}
