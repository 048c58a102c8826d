/*
 * Loads EGiB GML files one at a time and indexes their EGB_ objects under every identifier form,
 * so that xlink references resolve. It then writes districts, parcels, shares, owners and land-use
 * classes through SQL built from GMLParserSqls. ParseFiles must run first: it resets the session
 * id, the per-run owner cache and the running parcel and address numbers that every insert draws
 * from. Within a file, shares are grouped by the registration unit they point at before any parcel
 * is written, because each parcel reaches its owners through that unit. Failures are logged per
 * object and the loop moves on, but an exception from loading a file ends the whole run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using TalvaVo.DBManager;
using TalvaVo.Events;

namespace LorleVik.GMLParser
{
    /// <summary>
    /// Imports land-register GML files (EGiB application schema) into the land register tables: cadastral
    /// districts go to F_COMMUNITY, parcels to F_PARCEL, their land-use classes to F_PARCEL_LAND_USE, the owners
    /// and managers (persons, institutions, marriages, groups) to V_ADDRESS and their shares to
    /// V_PARCEL_PARTICIPATION. The tables are emptied first, as the SWDE import does. Problems are written to
    /// FX_SWDE_LOG and the import goes on with the next object.
    /// </summary>
    public class GMLParser
    {
        /// <summary>
        /// Raised on every progress step with the same shared ProgressChangeEventArgs instance, so
        /// a handler sees only the latest value and info.
        /// </summary>
        public event ProgressChangeEventHandler GMLImportProgressChange;

        /// <summary>
        /// Namespace used to read the href attribute of xlink references; an href in any other
        /// namespace is not seen.
        /// </summary>
        private const string XLINK_NS = "http://www.w3.org/1999/xlink";

        private IDBMBaseManager baseManager;
        private string[] files;
        /// <summary>
        /// One args object created with maximum 100 and changed in place by OnProgress before each
        /// raise.
        /// </summary>
        private ProgressChangeEventArgs progress;

        /// <summary>
        /// Taken from DateTime.Now.Ticks at the start of ParseFiles and written with every log row,
        /// which groups the rows of one run.
        /// </summary>
        private string sessionId;
        /// <summary>
        /// Name of the file being imported, without its extension, written to each log row; it
        /// stays empty while the tables are being cleaned.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Highest parcel number used so far. It is advanced only after an F_PARCEL insert
        /// succeeds, so a failed insert leaves no gap.
        /// </summary>
        private int lastParcelIntNum;
        /// <summary>
        /// Highest V_ADDRESS number used so far, advanced the same way as lastParcelIntNum, only
        /// after a successful insert.
        /// </summary>
        private int lastAddrNr;

        /// <summary>EGiB objects of the current file under every key they can be referenced by.</summary>
        private Dictionary<string, XmlElement> objects;
        /// <summary>EGiB objects of the current file in document order.</summary>
        private List<XmlElement> objectList;
        /// <summary>Addresses written in this run, by their values, so one owner is written once.</summary>
        private Dictionary<string, int> addressNrs;

        public GMLParser(IDBMBaseManager baseManager, string[] files)
        {
            this.baseManager = baseManager;
            this.files = files;
            progress = new ProgressChangeEventArgs(100);
        }

        private void OnProgress(int value, string info)
        {
            // The shared args object is updated even when no handler is attached.
            progress.ProgressValue = value;
            progress.ProgressInfo = info;
            if (GMLImportProgressChange != null)
                GMLImportProgressChange(this, progress);
        }

        /// <summary>
        /// Empties the tables and imports every file. Cleaning takes the first 10 points of the progress and the
        /// files share the other 90. Returns the number of parcels written.
        /// </summary>
        public long ParseFiles()
        {
            // Reset to true for the run; ImportLandUses sets it to false whenever a land-use class
            // cannot be read or written.
            Utils.countParcelLandUs = true;
            sessionId = DateTime.Now.Ticks.ToString();
            fileName = "";
            // The owner cache lives for the whole run, so an owner that appears in several files
            // is written to V_ADDRESS once.
            addressNrs = new Dictionary<string, int>();
            long parcels = 0;
            try
            {
                OnProgress(0, "Czyszczenie tabel");
                CleanAllExistingData();
                OnProgress(10, "Czyszczenie tabel");

                // Numbering continues after the highest number still in the database, or starts at
                // 1 when GetMax finds none.
                lastParcelIntNum = GetMax(GMLParserSqls.SELECT_MAX_PARCEL_INT_NUM);
                lastAddrNr = GetMax(GMLParserSqls.SELECT_MAX_ADDR_NR);

                // Integer division: with 2 files each file gets 45 points (10–55 and 55–100); with
                // 7 files each gets 12, so the last file ends at 94 and the finally block jumps to
                // 100.
                int percentPerFile = files.Length > 0 ? 90 / files.Length : 0;
                for (int i = 0; i < files.Length; i++)
                    parcels += ParseFile(files[i], 10 + i * percentPerFile, 10 + (i + 1) * percentPerFile);
            }
            finally
            {
                // Runs even when loading a file throws, so listeners always see the end of the
                // import; the exception itself still propagates to the caller.
                OnProgress(100, "Import zakończony");
            }
            return parcels;
        }

        private void CleanAllExistingData()
        {
            // All deletes share one try, so the first failing delete skips the remaining tables;
            // the failure is logged and the import still goes on.
            try
            {
                foreach (string table in GMLParserSqls.CLEANED_TABLES)
                    baseManager.Connection.ExecuteNonQuery(String.Format(GMLParserSqls.DELETE_FROM, table));
            }
            catch (Exception e)
            {
                LogError(-1, "", String.Format("Błąd ({0}) przy czyszczeniu bazy", e.Message));
            }
        }

        private long ParseFile(string path, int startPercent, int endPercent)
        {
            // Set before any logging for this file, so every log row of the file carries its name.
            fileName = Path.GetFileNameWithoutExtension(path);
            OnProgress(startPercent, "Odczyt danych GML z pliku " + fileName);

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the file are not fetched
            // while loading.
            doc.XmlResolver = null;
            // A file that cannot be read or parsed throws out of here and stops the remaining
            // files.
            doc.Load(path);
            // The indexes are rebuilt for each file, so a reference into another file does not
            // resolve.
            IndexObjects(doc);

            List<XmlElement> districts = new List<XmlElement>();
            List<XmlElement> parcels = new List<XmlElement>();
            // Keyed by the unit element itself; because Resolve returns the very instance stored
            // in the index, a parcel's resolved unit finds the same list.
            Dictionary<XmlElement, List<XmlElement>> sharesByUnit = new Dictionary<XmlElement, List<XmlElement>>();
            foreach (XmlElement e in objectList)
            {
                if (e.LocalName == "EGB_ObrebEwidencyjny")
                    districts.Add(e);
                else if (e.LocalName == "EGB_DzialkaEwidencyjna")
                    parcels.Add(e);
                else if (e.LocalName == "EGB_UdzialWeWlasnosci" || e.LocalName == "EGB_UdzialWeWladaniu")
                {
                    // The property name is matched by prefix, so any child named przedmiotUdzialu…
                    // is accepted.
                    XmlElement unit = Target(ChildStartingWith(e, "przedmiotUdzialu"));
                    if (unit == null)
                    {
                        LogWarn(-1, "", String.Format("Problem z przedmiotem udziału ({0})", ObjectId(e)));
                        continue;
                    }
                    if (!sharesByUnit.ContainsKey(unit))
                        sharesByUnit[unit] = new List<XmlElement>();
                    sharesByUnit[unit].Add(e);
                }
            }

            // The first tenth of this file's range covers the districts and the rest the parcels.
            // For a range of 10–55, step is 4 and parcels report from 14 up to 55.
            int step = (endPercent - startPercent) / 10;
            OnProgress(startPercent, "Zapis danych GML do bazy - obręby ewidencyjne");
            // Districts are written before parcels; nothing here depends on that order.
            foreach (XmlElement district in districts)
                ImportDistrict(district);

            OnProgress(startPercent + step, "Zapis danych GML do bazy - działki ewidencyjne");
            long written = 0;
            for (int i = 0; i < parcels.Count; i++)
            {
                if (ImportParcel(parcels[i], sharesByUnit))
                    written++;
                // The division by parcels.Count happens only inside the loop, so a file without
                // parcels reports no parcel progress.
                OnProgress(startPercent + step + (endPercent - startPercent - step) * (i + 1) / parcels.Count,
                    "Zapis danych GML do bazy - działki ewidencyjne");
            }
            return written;
        }

        #region objects and references

        /// <summary>
        /// Indexes every EGiB object (an EGB_ element with a gml:id) under its gml:id, its gml:identifier with and
        /// without the version, and its local id, so that xlink:href in any of these forms finds it.
        /// </summary>
        private void IndexObjects(XmlDocument doc)
        {
            objects = new Dictionary<string, XmlElement>();
            objectList = new List<XmlElement>();
            // GetElementsByTagName("*") walks every descendant, so EGB_ objects nested inside
            // other objects are indexed too.
            foreach (XmlNode node in doc.GetElementsByTagName("*"))
            {
                XmlElement e = node as XmlElement;
                if (e == null || !e.LocalName.StartsWith("EGB_"))
                    continue;
                string gmlId = GmlId(e);
                if (gmlId == null)
                    continue;
                // Elements without a gml:id are left out of both the index and the document-order
                // list.
                objectList.Add(e);
                AddKey(gmlId, e);
                string identifier = Value(e, "identifier");
                if (identifier != null)
                {
                    AddKey(identifier, e);
                    // A versioned identifier is also stored under its first five colon parts, so a
                    // reference without the version finds it.
                    AddKey(UrnWithoutVersion(identifier), e);
                }
                // Only the first non-empty lokalnyId among all descendants is used; a nested
                // object's lokalnyId can be picked up if it comes first.
                foreach (XmlNode idNode in e.GetElementsByTagName("*"))
                {
                    if (idNode.LocalName == "lokalnyId" && idNode.InnerText.Trim().Length > 0)
                    {
                        AddKey(idNode.InnerText.Trim(), e);
                        break;
                    }
                }
            }
        }

        private void AddKey(string key, XmlElement e)
        {
            // The first element to claim a key keeps it; later objects with the same key are
            // reachable only through their other keys.
            if (key != null && !objects.ContainsKey(key))
                objects[key] = e;
        }

        private static string GmlId(XmlElement e)
        {
            foreach (XmlAttribute a in e.Attributes)
                if (a.LocalName == "id" && a.NamespaceURI.Contains("opengis.net/gml"))
                    return a.Value;
            return null;
        }

        /// <summary>urn:pzgik:id:namespace:localId:version gives urn:pzgik:id:namespace:localId.</summary>
        private static string UrnWithoutVersion(string urn)
        {
            string[] parts = urn.Split(':');
            // Six or more parts are required. "urn:pzgik:id:ns:X1:v2" gives "urn:pzgik:id:ns:X1";
            // a five-part URN gives null, because it has no version to drop.
            return parts.Length > 5 ? String.Join(":", parts, 0, 5) : null;
        }

        private XmlElement Resolve(string href)
        {
            if (String.IsNullOrEmpty(href))
                return null;
            // Leading '#' is dropped so local references like "#abc" match the gml:id key "abc".
            string key = href.Trim().TrimStart('#');
            XmlElement e;
            if (objects.TryGetValue(key, out e))
                return e;
            // Second try: the reference carries a version the index does not have, so it is
            // matched on its first five parts.
            string urn = UrnWithoutVersion(key);
            if (urn != null && objects.TryGetValue(urn, out e))
                return e;
            string[] parts = key.Split(':');
            // Last try: the fifth colon part, e.g. "X1" from "urn:pzgik:id:ns:X1:v2", matched
            // against lokalnyId keys.
            if (parts.Length > 4 && objects.TryGetValue(parts[4], out e))
                return e;
            return null;
        }

        private static string Href(XmlElement e)
        {
            string href = e.GetAttribute("href", XLINK_NS);
            // GetAttribute returns an empty string when the attribute is missing, which is turned
            // into null here.
            return href.Length > 0 ? href : null;
        }

        /// <summary>
        /// The object a property points at: through its xlink:href, through the href inside an EGB_Podmiot or
        /// EGB_JednostkaRejestrowa wrapper, or the object written inside the property.
        /// </summary>
        private XmlElement Target(XmlElement property)
        {
            if (property == null)
                return null;
            string href = Href(property);
            // An href that does not resolve gives null at once; inline children are not searched
            // in that case.
            if (href != null)
                return Resolve(href);
            foreach (XmlNode n in property.ChildNodes)
            {
                XmlElement child = n as XmlElement;
                if (child == null)
                    continue;
                // The first element child that is not a wrapper is taken as the inline object
                // itself.
                if (child.LocalName != "EGB_Podmiot" && child.LocalName != "EGB_JednostkaRejestrowa")
                    return child;
                // Inside a wrapper, the first descendant with an href decides. A wrapper without
                // one is skipped, and the search goes on with the next child of the property.
                foreach (XmlNode d in child.GetElementsByTagName("*"))
                {
                    href = Href((XmlElement)d);
                    if (href != null)
                        return Resolve(href);
                }
            }
            return null;
        }

        private static XmlElement Child(XmlElement e, string localName)
        {
            // Only direct children are searched, and the local name is compared without regard to
            // namespace.
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement && n.LocalName == localName)
                    return (XmlElement)n;
            return null;
        }

        private static XmlElement ChildStartingWith(XmlElement e, string prefix)
        {
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement && n.LocalName.StartsWith(prefix))
                    return (XmlElement)n;
            return null;
        }

        /// <summary>The trimmed text of the first child of that name; null when it is missing, nil or empty.</summary>
        private static string Value(XmlElement e, string localName)
        {
            XmlElement child = Child(e, localName);
            if (child == null)
                return null;
            string text = child.InnerText.Trim();
            return text.Length > 0 ? text : null;
        }

        private static string ObjectId(XmlElement e)
        {
            return e.LocalName + " " + GmlId(e);
        }

        private static double ParseNumber(string value)
        {
            // A decimal comma is accepted: "0,5" is read as 0.5. A null value throws, which
            // callers catch and log.
            return Double.Parse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>An area in hectares, rounded to four places; an area given in square metres (uom m2) is converted.</summary>
        private static double AreaInHectares(XmlElement areaElement)
        {
            double area = ParseNumber(areaElement.InnerText.Trim());
            // A missing uom gives an empty string, so the value is taken as already in hectares.
            // 12345 with uom "m2" gives 1.2345.
            string uom = areaElement.GetAttribute("uom").Trim().ToLower();
            if (uom == "m2" || uom == "m^2" || uom == "m²")
                area = area / 10000.0;
            return Math.Round(area, 4);
        }

        #endregion

        #region cadastral codes

        /// <summary>
        /// "141201_1.0001" or "141201_1.0001.12/3" (or "141201_1.0001.AR_1.12/3" with a map sheet) gives county
        /// 14, district 12, municipality 011 and community 0001.
        /// </summary>
        private static string[] CommunityCodes(string id)
        {
            string[] parts = id.Split('.');
            // At least eight characters with '_' at index 6 in the first part are required. This
            // check also guarantees that Substring(7, 1) in DistrictNameFromUnit stays in range.
            if (parts.Length < 2 || parts[0].Length < 8 || parts[0][6] != '_')
                throw new FormatException(String.Format("Nieprawidłowy identyfikator: {0}", id));
            return new string[] { id.Substring(0, 2), id.Substring(2, 2), id.Substring(4, 2) + id.Substring(7, 1), parts[1] };
        }

        private static string ParcelNr(string idd)
        {
            // Splitting into at most four parts keeps any dots inside a parcel number in the last
            // part.
            string[] parts = idd.Split(new char[] { '.' }, 4);
            // Four parts give the fourth, three give the third, and a bare community id like
            // "141201_1.0001" gives null.
            return parts.Length > 3 ? parts[3] : parts.Length == 3 ? parts[2] : null;
        }

        private static string RegSheetNr(string idd)
        {
            string[] parts = idd.Split(new char[] { '.' }, 4);
            // Only the four-part form, with a map sheet, has a sheet number:
            // "141201_1.0001.AR_1.12/3" gives "AR_1".
            return parts.Length == 4 ? parts[2] : null;
        }

        #endregion

        #region districts

        private void ImportDistrict(XmlElement district)
        {
            string id = Value(district, "idObrebu");
            try
            {
                // Thrown so that a missing id is logged by the same catch as a malformed one.
                if (id == null)
                    throw new FormatException("Brak idObrebu");
                string[] codes = CommunityCodes(id);
                string name = Value(district, "nazwaWlasna");
                if (name == null)
                    name = DistrictNameFromUnit(district, id);
                // Any failure while saving is logged against the district id, or against the
                // element name and gml:id when the id is missing.
                new Community(baseManager, codes[0], codes[1], codes[2], codes[3], name).SaveToDB();
            }
            catch (Exception e)
            {
                LogError(-1, "", String.Format("Błąd ({0}) przy wstawianiu obrębu {1}", e.Message, id ?? ObjectId(district)));
            }
        }

        /// <summary>
        /// A district without a name of its own is named after its cadastral unit and the unit's municipality
        /// type (the digit after '_' in the unit's id), e.g. "Testowo - gmina wiejska".
        /// </summary>
        private string DistrictNameFromUnit(XmlElement district, string districtId)
        {
            // The district's unit is reached through its lokalizacjaObrebu property; a missing
            // property gives null through Target.
            XmlElement unit = Target(Child(district, "lokalizacjaObrebu"));
            string unitName = unit != null ? Value(unit, "nazwaWlasna") : null;
            string type = null;
            try
            {
                // The character after '_' is looked up. An unknown one is ignored and the name
                // falls back to the unit name alone.
                type = MunicipalityTypes.GetMunicipalityType(districtId.Substring(7, 1));
            }
            catch (KeyNotFoundException)
            {
            }
            // Without a unit name the district id itself is the name, even when the type is known.
            if (unitName == null)
                return districtId;
            return type == null ? unitName : unitName + " - " + type.Trim();
        }

        #endregion

        #region parcels

        private bool ImportParcel(XmlElement parcel, Dictionary<XmlElement, List<XmlElement>> sharesByUnit)
        {
            string idd = Value(parcel, "idDzialki");
            if (idd == null)
            {
                LogError(-1, "", String.Format("Brak idDzialki ({0})", ObjectId(parcel)));
                return false;
            }
            // JRG2 is preferred and JRG is used when JRG2 is missing. A parcel without a
            // resolvable unit is skipped entirely, with no number taken.
            XmlElement unit = Target(Child(parcel, "JRG2") ?? Child(parcel, "JRG"));
            if (unit == null)
            {
                LogWarn(-1, idd, String.Format("Problem z relacją JRG2 działki {0}", idd));
                return false;
            }

            int parcelIntNum;
            try
            {
                string[] codes = CommunityCodes(idd);
                XmlElement areaElement = Child(parcel, "poleEwidencyjne") ?? Child(parcel, "powierzchniaEwidencyjna");
                // A missing or empty area element is written as 0 hectares rather than failing the
                // parcel.
                double area = areaElement != null && areaElement.InnerText.Trim().Length > 0 ? AreaInHectares(areaElement) : 0;
                string unitId = Value(unit, "idJednostkiRejestrowej") ?? "";
                string[] unitParts = unitId.Split('.');
                // The last dot part of the unit id, so "141201_1.0001.G12" gives "G12", and a
                // missing id gives "".
                string landRegisterNr = unitParts[unitParts.Length - 1];
                string regSheetNr = RegSheetNr(idd);

                // The number is reserved locally and committed to lastParcelIntNum only after the
                // insert succeeds.
                parcelIntNum = lastParcelIntNum + 1;
                baseManager.Connection.ExecuteNonQuery(String.Format(GMLParserSqls.INSERT_INTO_F_PARCEL,
                    baseManager.NumericToSql(parcelIntNum),
                    baseManager.StringToSql(codes[0]),
                    baseManager.StringToSql(codes[1]),
                    baseManager.StringToSql(codes[2]),
                    baseManager.StringToSql(codes[3]),
                    baseManager.StringToSql(ParcelNr(idd)),
                    baseManager.NumericToSql(area),
                    baseManager.StringToSql(landRegisterNr),
                    baseManager.StringToSql(regSheetNr),
                    baseManager.StringToSql(regSheetNr),
                    baseManager.StringToSql(Value(parcel, "numerKW"))));
                lastParcelIntNum = parcelIntNum;
            }
            catch (Exception e)
            {
                LogError(-1, idd, String.Format("Błąd ({0}) przy wstawianiu działki {1}", e.Message, idd));
                return false;
            }

            List<XmlElement> shares;
            // Shares are looked up after the parcel row exists, so a parcel without shares is
            // still written and counted, with a warning.
            if (!sharesByUnit.TryGetValue(unit, out shares))
                LogWarn(parcelIntNum, idd, String.Format("Brak udziałów dla jednostki rejestrowej działki {0}", idd));
            else
                foreach (XmlElement share in shares)
                    ImportShare(share, parcelIntNum, idd);

            // Land uses are written after the shares, and their failures do not change this
            // parcel's result.
            ImportLandUses(parcel, parcelIntNum, idd);
            return true;
        }

        #endregion

        #region shares and owners

        private void ImportShare(XmlElement share, int parcelIntNum, string idd)
        {
            try
            {
                // Shares in possession always get "WD". A share in ownership gets "WL" when
                // rodzajPrawa is missing or "1", and "WD" otherwise.
                string cwd = "WD";
                if (share.LocalName == "EGB_UdzialWeWlasnosci")
                {
                    string right = Value(share, "rodzajPrawa");
                    cwd = right == null || right == "1" ? "WL" : "WD";
                }

                double numerator, denominator;
                try
                {
                    // A missing numerator or denominator makes ParseNumber throw, which is logged
                    // here as a fraction format error and drops the share.
                    numerator = ParseNumber(Value(share, "licznikUlamkaOkreslajacegoWartoscUdzialu"));
                    denominator = ParseNumber(Value(share, "mianownikUlamkaOkreslajacegoWartoscUdzialu"));
                    // A zero denominator is rejected here because ImportGroupShare later divides
                    // by it.
                    if (denominator == 0)
                        throw new FormatException("mianownik 0");
                }
                catch (Exception e)
                {
                    LogError(parcelIntNum, idd, String.Format("Błąd formatu ułamka ({0}) dla udziału ({1}): działka ({2}), parcel_int_num ({3})",
                        e.Message, ObjectId(share), idd, parcelIntNum));
                    return;
                }

                // The owner property is matched by prefix on podmiotUdzialu, and it is resolved
                // like any other reference.
                XmlElement owner = Target(ChildStartingWith(share, "podmiotUdzialu"));
                if (owner == null)
                {
                    LogError(parcelIntNum, idd, String.Format("Brak podmiotu udziału ({0}): działka ({1}), parcel_int_num ({2})", ObjectId(share), idd, parcelIntNum));
                    return;
                }

                switch (owner.LocalName)
                {
                    case "EGB_OsobaFizyczna":
                    case "EGB_Instytucja":
                        {
                            // A negative number means the owner row could not be written and was
                            // already logged, so no participation row is saved.
                            int addrNr = WriteOwner(owner, parcelIntNum, idd);
                            if (addrNr >= 0)
                                new ParcelParticipation(baseManager, addrNr, parcelIntNum, numerator, denominator, null, cwd).SaveToDB();
                            break;
                        }
                    case "EGB_Malzenstwo":
                        {
                            int[] spouses = WriteMarriage(owner, parcelIntNum, idd);
                            if (spouses != null)
                                new ParcelParticipation(baseManager, spouses[0], parcelIntNum, numerator, denominator, spouses[1], cwd).SaveToDB();
                            break;
                        }
                    case "EGB_PodmiotGrupowy":
                    case "EGB_WspolnotaGruntowa":
                        ImportGroupShare(owner, parcelIntNum, idd, numerator, denominator, cwd);
                        break;
                    default:
                        LogError(parcelIntNum, idd, String.Format("Nieznany rodzaj podmiotu ({0}): działka ({1})", ObjectId(owner), idd));
                        break;
                }
            }
            catch (Exception e)
            {
                // Catches failures from saving participation rows, and any other failure not
                // caught above, so one bad share does not stop the parcel's other shares.
                LogError(parcelIntNum, idd, String.Format("Błąd ({0}) przy wstawianiu udziału do v_parcel_participation: parcel_int_num {1}", e.Message, parcelIntNum));
            }
        }

        /// <summary>
        /// A group (or land community) holds the share itself; each of its members (persons, institutions,
        /// marriages) gets the same share as its sub-owner, marked with the group's address number. Both carry the
        /// group's status and the share in percent.
        /// </summary>
        private void ImportGroupShare(XmlElement group, int parcelIntNum, string idd, double numerator, double denominator, string cwd)
        {
            // The group is written to V_ADDRESS as an OP owner, and its number marks every member
            // row below.
            int groupNr = WriteOwner(group, parcelIntNum, idd);
            if (groupNr < 0)
                return;
            string status = Value(group, "status") ?? Value(group, "statusPodmiotuEwid");
            // For example, 1/3 gives 33.3333 and 1/2 gives 50.
            double percent = Math.Round(numerator * 100.0 / denominator, 4);
            new ParcelParticipationSubOwner(baseManager, groupNr, parcelIntNum, numerator, denominator, null, cwd, status, null, percent).SaveToDB();

            int members = 0;
            foreach (XmlNode n in group.ChildNodes)
            {
                XmlElement member = n is XmlElement ? Target((XmlElement)n) : null;
                // Children that do not resolve to an object are skipped, and so are address
                // properties, so a group's address is never counted as a member.
                if (member == null || n.LocalName.StartsWith("adres"))
                    continue;
                int addrNr = -1;
                int? secondNr = null;
                if (member.LocalName == "EGB_OsobaFizyczna" || member.LocalName == "EGB_Instytucja")
                    addrNr = WriteOwner(member, parcelIntNum, idd);
                else if (member.LocalName == "EGB_Malzenstwo")
                {
                    int[] spouses = WriteMarriage(member, parcelIntNum, idd);
                    if (spouses != null)
                    {
                        addrNr = spouses[0];
                        secondNr = spouses[1];
                    }
                }
                else
                    continue;
                // A member counts here even when its owner row failed to write, so the warning
                // below appears only when no person, institution or marriage was found.
                members++;
                if (addrNr >= 0)
                    new ParcelParticipationSubOwner(baseManager, addrNr, parcelIntNum, numerator, denominator, secondNr, cwd,
                        status, groupNr.ToString(), percent).SaveToDB();
            }
            if (members == 0)
                LogWarn(parcelIntNum, idd, String.Format("Brak członków podmiotu grupowego ({0}): działka {1}", ObjectId(group), idd));
        }

        /// <summary>
        /// Both spouses are written to V_ADDRESS; gives {wife, husband} (the wife is the one with plec 2, else the
        /// first one named), or null when a spouse is missing.
        /// </summary>
        private int[] WriteMarriage(XmlElement marriage, int parcelIntNum, string idd)
        {
            List<XmlElement> spouses = new List<XmlElement>();
            foreach (XmlNode n in marriage.ChildNodes)
            {
                // Each element child is resolved, which covers both referenced and inline spouses;
                // objects other than persons are ignored.
                XmlElement person = n is XmlElement ? Target((XmlElement)n) : null;
                if (person != null && person.LocalName == "EGB_OsobaFizyczna")
                    spouses.Add(person);
            }
            // Exactly two persons are required; one or three are both rejected.
            if (spouses.Count != 2)
            {
                LogError(parcelIntNum, idd, String.Format("Brak danych małżonków ({0}): działka ({1}), parcel_int_num {2}", ObjectId(marriage), idd, parcelIntNum));
                return null;
            }
            // Reversed only when the second person alone has plec "2"; two women or two unknowns
            // keep document order.
            if (Value(spouses[1], "plec") == "2" && Value(spouses[0], "plec") != "2")
                spouses.Reverse();
            int wife = WriteOwner(spouses[0], parcelIntNum, idd);
            int husband = WriteOwner(spouses[1], parcelIntNum, idd);
            // Both spouses are attempted before the check, so one spouse may already be written
            // when null is returned.
            if (wife < 0 || husband < 0)
                return null;
            return new int[] { wife, husband };
        }

        /// <summary>
        /// Writes a person (OF), an institution or a group (OP) with its address to V_ADDRESS once per run and
        /// gives its number, or -1 when it could not be written.
        /// </summary>
        private int WriteOwner(XmlElement owner, int parcelIntNum, string idd)
        {
            string name1, name2, statInfo, taxNr, group;
            if (owner.LocalName == "EGB_OsobaFizyczna")
            {
                // The surname parts are joined with a hyphen, so "A" and "B" give "A-B". Without
                // any surname the name becomes "???".
                name1 = Value(owner, "pierwszyCzlonNazwiska") ?? Value(owner, "nazwisko") ?? "???";
                string secondPart = Value(owner, "drugiCzlonNazwiska");
                if (secondPart != null)
                    name1 = name1 + "-" + secondPart;
                name2 = Value(owner, "pierwszeImie");
                statInfo = Value(owner, "pesel");
                taxNr = Value(owner, "NIP") ?? Value(owner, "nip");
                group = "OF";
            }
            else
            {
                // Every owner that is not a person, including groups, is read by its institution
                // name fields and written with group "OP".
                name1 = Value(owner, "nazwaPelna") ?? Value(owner, "nazwa") ?? "???";
                name2 = Value(owner, "nazwaSkrocona");
                statInfo = Value(owner, "regon") ?? Value(owner, "REGON");
                taxNr = Value(owner, "NIP") ?? Value(owner, "nip");
                group = "OP";
            }

            string place = null, street = null, postCd = null, post = null;
            XmlElement address = null;
            foreach (XmlNode n in owner.ChildNodes)
                if (n is XmlElement && n.LocalName.StartsWith("adres") && (address = Target((XmlElement)n)) != null)
                    break;
            if (address != null)
            {
                place = Value(address, "miejscowosc");
                street = Street(Value(address, "ulica"), Value(address, "numerPorzadkowy"), Value(address, "numerLokalu"));
                postCd = Value(address, "kodPocztowy");
                // A postal code is cut to six characters, the length of a form like "12-345".
                if (postCd != null && postCd.Length > 6)
                    postCd = postCd.Substring(0, 6);
                post = Value(address, "poczta");
            }

            string key = String.Join("\u0001", new string[] { name1, name2, place, street, postCd, post, statInfo, taxNr, group });
            int addrNr;
            // Within one run an owner is written once, however many shares, parcels or files name
            // it.
            if (addressNrs.TryGetValue(key, out addrNr))
                return addrNr;
            try
            {
                addrNr = lastAddrNr + 1;
                baseManager.Connection.ExecuteNonQuery(String.Format(GMLParserSqls.INSERT_INTO_V_ADDRESS,
                    baseManager.NumericToSql(addrNr),
                    baseManager.StringToSql(name1),
                    baseManager.StringToSql(name2),
                    baseManager.StringToSql(place),
                    baseManager.StringToSql(street),
                    baseManager.StringToSql(postCd),
                    baseManager.StringToSql(post),
                    baseManager.StringToSql(statInfo),
                    baseManager.StringToSql(taxNr),
                    baseManager.StringToSql(group)));
                lastAddrNr = addrNr;
                // Cached only after a successful insert, so a failed owner is tried again on its
                // next share.
                addressNrs[key] = addrNr;
                return addrNr;
            }
            catch (Exception e)
            {
                LogError(parcelIntNum, idd, String.Format("Błąd ({0}) przy wstawianiu rekordu do v_address: parcel_int_num {1}", e.Message, parcelIntNum));
                return -1;
            }
        }

        /// <summary>"Leśna", "5", "2" gives "Leśna d:5 l:2", as the SWDE import writes streets.</summary>
        private static string Street(string street, string houseNr, string flatNr)
        {
            // A missing street still carries the numbers: null, "5", null gives "d:5".
            string result = street ?? "";
            if (!String.IsNullOrEmpty(houseNr))
                result = result + " d:" + houseNr;
            if (!String.IsNullOrEmpty(flatNr))
                result = result + " l:" + flatNr;
            // Trim drops the leading space left when the street is missing.
            return result.Trim();
        }

        #endregion

        #region land uses

        /// <summary>
        /// Writes the land-use classes of a parcel (inline or referenced EGB_Klasouzytek). A class that cannot be
        /// written clears Utils.countParcelLandUs.
        /// </summary>
        private void ImportLandUses(XmlElement parcel, int parcelIntNum, string idd)
        {
            // Counts only classes written successfully, so the numbers written for one parcel run
            // 1, 2, 3… without gaps.
            int shapeNr = 0;
            foreach (XmlNode n in parcel.ChildNodes)
            {
                // Both property names are accepted as land-use references; other children of the
                // parcel are ignored.
                if (!(n is XmlElement) || (n.LocalName != "klasouzytek" && n.LocalName != "klasouzytekWGranicachDzialki"))
                    continue;
                XmlElement landUse = Target((XmlElement)n);
                string ofu = landUse != null ? Value(landUse, "OFU") : null;
                // A class that does not resolve, or has no OFU, is logged and skipped without
                // taking a number.
                if (ofu == null)
                {
                    Utils.countParcelLandUs = false;
                    LogError(parcelIntNum, idd, String.Format("Brak danych klasoużytku działki {0}", idd));
                    continue;
                }
                try
                {
                    string ozu = Value(landUse, "OZU") ?? "";
                    string ozk = Value(landUse, "OZK") ?? "";
                    // The OZK suffix is removed from OZU and OFU. OFU "RIIIa", OZU "RIIIa" and OZK
                    // "IIIa" give "R", while OFU "Ls" and OZU "R" give "Ls-R".
                    if (ozu.Length > 0 && ozk.Length > 0 && ozu.EndsWith(ozk))
                        ozu = ozu.Substring(0, ozu.Length - ozk.Length);
                    if (ozk.Length > 0 && ofu.EndsWith(ozk))
                        ofu = ofu.Substring(0, ofu.Length - ozk.Length);
                    // OFU is used alone when OZU is missing or the same apart from case.
                    string areaUseCd = ozu.Length == 0 || ozu.ToUpper() == ofu.ToUpper() ? ofu : ofu.Trim() + "-" + ozu.Trim();
                    XmlElement areaElement = Child(landUse, "powierzchnia") ?? Child(landUse, "powierzchniaEwidencyjna");
                    double area = areaElement != null && areaElement.InnerText.Trim().Length > 0 ? AreaInHectares(areaElement) : 0;

                    baseManager.Connection.ExecuteNonQuery(String.Format(GMLParserSqls.INSERT_INTO_F_PARCEL_LAND_USE,
                        baseManager.NumericToSql(parcelIntNum),
                        baseManager.NumericToSql(shapeNr + 1),
                        baseManager.StringToSql(AreaUseCd(areaUseCd)),
                        ozk.Length == 0 ? "NULL" : baseManager.StringToSql(SoilQualityCd(ozk)),
                        baseManager.NumericToSql(area)));
                    shapeNr++;
                }
                catch (Exception e)
                {
                    Utils.countParcelLandUs = false;
                    LogError(parcelIntNum, idd, String.Format("Błąd ({0}) przy wstawianiu klasoużytku działki {1}", e.Message, idd));
                }
            }
        }

        /// <summary>The dictionary's spelling of a land-use code (compared case-insensitively); a new code is added with number 500.</summary>
        private string AreaUseCd(string code)
        {
            // The lookup uses the upper-cased code, but a new entry is stored in the spelling it
            // came with.
            object val = baseManager.Connection.ExecuteScalar(String.Format(GMLParserSqls.SELECT_AREA_USE_CD, baseManager.StringToSql(code.ToUpper())));
            if (val != null && val != DBNull.Value)
                return val.ToString();
            baseManager.Connection.ExecuteNonQuery(String.Format(GMLParserSqls.INSERT_INTO_F_AREA_USE_DIC,
                baseManager.StringToSql(code), baseManager.StringToSql(code), baseManager.NumericToSql(500)));
            return code;
        }

        /// <summary>The dictionary's spelling of a soil class; a new class is added after the highest number.</summary>
        private string SoilQualityCd(string code)
        {
            object val = baseManager.Connection.ExecuteScalar(String.Format(GMLParserSqls.SELECT_SOIL_QUALITY_CD, baseManager.StringToSql(code.ToUpper())));
            if (val != null && val != DBNull.Value)
                return val.ToString();
            // The highest number is read again for every new class, so classes added during one
            // run get consecutive numbers.
            int nr = GetMax(GMLParserSqls.SELECT_MAX_SOIL_QUALITY_NR) + 1;
            baseManager.Connection.ExecuteNonQuery(String.Format(GMLParserSqls.INSERT_INTO_F_SOIL_QUALITY_DIC,
                baseManager.StringToSql(code), baseManager.StringToSql(code), baseManager.NumericToSql(nr)));
            return code;
        }

        #endregion

        #region database helpers

        private int GetMax(string sql)
        {
            object val = baseManager.Connection.ExecuteScalar(sql);
            // An empty table gives a NULL aggregate, read here as 0.
            return val != null && val != DBNull.Value ? Convert.ToInt32(val) : 0;
        }

        private void LogError(int parcelIntNum, string idd, string message)
        {
            Log(parcelIntNum, idd, message, "ERROR");
        }

        private void LogWarn(int parcelIntNum, string idd, string message)
        {
            Log(parcelIntNum, idd, message, "WARN");
        }

        private void Log(int parcelIntNum, string idd, string message, string objectType)
        {
            // Logging failures are swallowed, so a broken log table never stops the import.
            try
            {
                baseManager.Connection.ExecuteNonQuery(String.Format(GMLParserSqls.INSERT_INTO_FX_SWDE_LOG,
                    baseManager.StringToSql(sessionId),
                    baseManager.StringToSql(fileName),
                    baseManager.StringToSql(objectType),
                    baseManager.NumericToSql(parcelIntNum),
                    baseManager.StringToSql(idd),
                    baseManager.StringToSql(message)));
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
