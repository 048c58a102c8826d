/*
 * Parses a text document made of sections into a SwdeDocument object tree, reading it one line at
 * a time through a single StreamReader. readDocument takes the first data line as the document
 * version, then fillDocument reads one section header at a time and hands the reader to a fill
 * method for that section type. Each fill method consumes lines up to its section's end marker and
 * returns the filled section. All methods share the reader and the currentLineNumber counter
 * through readDataLine, so they must run strictly in sequence, and each leaves the reader just
 * past its own end marker. When a data section comes before any entity definitions, built-in
 * attribute and entity tables are parsed in their place so records can still be matched to
 * entities. Every failure reaches the caller as a SwdeReaderException carrying the physical line
 * number reached.
 */
using System;
using SwdeLib.Entities;
using SwdeLib.Errors;
using SwdeLib.Utils;

namespace SwdeLib
{
    /// <summary>
    /// An instance reads a single source: it holds the open stream and a running line counter, and
    /// nothing rewinds them. A second readDocument call on the same instance therefore continues
    /// from wherever the first one stopped.
    /// </summary>
    public class SwdeDocumentReader
    {
        #region Constants

        /// <summary>
        /// Lines starting with this prefix are skipped by readDataLine wherever they occur. The
        /// test is made after trimming, so an indented comment line is skipped too.
        /// </summary>
        private static readonly string commentLinePrefix = "C;";
        /// <summary>
        /// Closes a whole section. Every section loop tests for it, and the entity and record loops
        /// also stop on it, so a missing subsection end is reported instead of running into the
        /// next section.
        /// </summary>
        private static readonly string endSectionPrefix = "SX";
        /// <summary>
        /// Closes one entity block in the ST section or one record in the data section. The test is
        /// StartsWith, so any trimmed line beginning with X counts as this marker.
        /// </summary>
        private static readonly string endSubSectionPrefix = "X";
        /// <summary>
        /// Closes a geometry block opened by a GL line inside a record. fillGeoLine and
        /// fillGeoPolygon stop on it.
        /// </summary>
        private static readonly string endGeoSectionPrefix = "GX";
        /// <summary>
        /// A header line beginning with this prefix, or with the one below, ends fillDocument
        /// normally, and any lines after it are never read.
        /// </summary>
        private static readonly string endSwdePrefix = "SWDEX";
        private static readonly string endSwingPrefix = "SWINGX";

        #endregion

        #region Fields
        /// <summary>
        /// An StreamReader object to read source document line
        /// </summary>
        private System.IO.StreamReader lineReader;

        /// <summary>
        /// Path to source file
        /// </summary>
        private string documentSource;
        /// <summary>
        /// Current readen line number in source document
        /// </summary>
        private int currentLineNumber;
        #endregion

        #region Constructor

        /// <summary>
        /// Wraps a reader that is already open, and close() will close it. The source name passed
        /// to the resulting SwdeDocument is this fixed literal rather than a path.
        /// </summary>
        protected SwdeDocumentReader(System.IO.StreamReader reader)
        {
            // Rejecting null here means readDataLine never meets a null field before close() is
            // called.
            if (reader == null)
                throw new ArgumentException("Niedozwolony jest niezainicjowany obiekt readera na wejściu!");
            this.currentLineNumber = 0;
            this.documentSource = "Strumień";
            this.lineReader = reader;
        }

        /// <summary>
        /// Opens the file at once with the given encoding. The caller must call close() afterwards;
        /// the static readDocument does this for its own instance.
        /// </summary>
        public SwdeDocumentReader(string filePath, System.Text.Encoding charset)
        {
            this.currentLineNumber = 0;
            this.documentSource = filePath;
            this.lineReader = new System.IO.StreamReader(filePath,charset);
        }

        #endregion

        #region Public methods


        /// <summary>
        /// <para>Dispose the SwdeDocumentReader resource</para>
        /// <para>This method can be called more than once. After the first call it does nothing.</para>
        /// </summary>
        public void close()
        {
            // Clearing the field makes repeated calls do nothing, but it also means this instance
            // cannot read again.
            if (lineReader != null)
                lineReader.Close();
            lineReader = null;
        }

        /// <summary>
        /// Read the SWDE document from given file path
        /// </summary>
        /// <param name="filePath">Path to swde document file (or SWING file)</param>
        /// <param name="charset">Charset of source file</param>
        /// <returns>Readen SWDE Document</returns>
        public static SwdeDocument readDocument(string filePath, System.Text.Encoding charset)
        {
            // The reader is created before the try block, so if opening the file fails there is
            // nothing to close, and that exception propagates without being wrapped in
            // SwdeReaderException.
            SwdeDocumentReader reader = new SwdeDocumentReader(filePath, charset);
            try
            {
                return reader.readDocument();
            }
            finally
            {
                // Runs on success and on any exception, so the file handle is released either way.
                reader.close();
            }
        }
        /// <summary>
        /// Read the SWDE document from opened source
        /// </summary>
        /// <returns></returns>
        public SwdeDocument readDocument()
        {
            try
            {
                // The first line that is neither blank nor a comment, cut before its first ';',
                // becomes the version. For example, a line "AB12;rest" yields "AB12".
                string version = readDataLineToSemicolon();
                // Null means the stream ended before any data line. Empty means the first data
                // line began with ';'.
                if ((version == null) || (version.Length==0))
                    throw new SwdeReaderException("Plik jest pusty lub nie zawiera wersji dokumentu.", 
                        this.currentLineNumber);

                // The new document is passed to fillDocument, which returns the same instance
                // after all sections have been added.
                return fillDocument(new SwdeDocument(documentSource, version));
            }
            catch (SwdeReaderException re)
            {
                // Reader exceptions already carry a line number, so they pass through here instead
                // of being wrapped a second time by the general catch below.
                throw re;
            }
            catch (Exception e)
            {
                // Any other exception from the fill methods, such as an I/O, cast, index or
                // substring error, is wrapped with the line number where reading stopped. The
                // original is kept as the inner exception.
                throw new SwdeReaderException(e.Message,
                    this.currentLineNumber, e);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fill SWDE document with complied sections
        /// </summary>
        /// <param name="document">SWDE Document</param>
        /// <returns>SWDE Document</returns>
        private SwdeDocument fillDocument(SwdeDocument document)
        {
            // Each header is read cut at ';', so a line "SN;" compares as "SN". Null or empty
            // input (end of stream) ends the document without requiring a closing marker.
            string line = readDataLineToSemicolon();
            if (string.IsNullOrEmpty(line))
                return document;
            if (line.StartsWith(endSwdePrefix))
                return document;
            if (line.StartsWith(endSwingPrefix))
                return document;
            // Dispatch on the header code. Each branch's fill method consumes the section through
            // its SX line, so the next call here sees the next section header.
            if (SwdeSectionType.SN.isCodeEqual(line))
            {
                document.addSection(fillDataContextSection(new SwdeDataContextSection(document)));
            }
            else if (SwdeSectionType.SD.isCodeEqual(line))
            {
                // SD content is not parsed. fillAnySection only skips forward to SX, and the empty
                // dictionary section object is what gets stored.
                document.addSection(fillAnySection(new SwdeDictionarySection(document)));
            }
            else if (SwdeSectionType.SP.isCodeEqual(line))
            {
                document.addSection(fillAttributeRelationSection(new SwdeAttributeRelationSection(document)));
            }
            else if (SwdeSectionType.ST.isCodeEqual(line))
            {
                document.addSection(fillEntitySection(new SwdeEntitySection(document)));
            }
            else if (SwdeSectionType.SG.isCodeEqual(line))
            {
                document.addSection(fillGraphicDesignSection(new SwdeGraphicDesignSection(document)));
            }
            else if (SwdeSectionType.SO.isCodeEqual(line))
            {

                // fillDataSection resolves every table name through the document's ST section, so
                // an ST section must exist before SO content is read. The default SP is added only
                // when the file had none, while the default ST is always added on this path.
                if (!document.containsSection(SwdeSectionType.ST))
                {
                    /* defaultowe tablice atrybutów i encji dodawane są tutaj, ze względu na specyfikę SWING'a,
                     * który w niektórych przypadkach generuje pliki bez definicji metadanych encji i atrybutów, */
                    if (!document.containsSection(SwdeSectionType.SP))
                        document.addSection(fillAttributeRelationSectionDefault(new SwdeAttributeRelationSection(document)));
                    document.addSection(fillEntitySectionDefault(new SwdeEntitySection(document)));
                }

                // The SO section is read only after the entity metadata above is in place, because
                // each record header is matched to an entity as it is read.
                document.addSection(fillDataSection(new SwdeDataSection(document)));
            }
            else
            {
                // Unrecognised headers are skipped through their SX line, and the temporary
                // section is discarded instead of being added to the document.
                fillAnySection(new SwdeDictionarySection(document));
            }

            // Recurses once per section until one of the ending conditions above returns. The same
            // document instance is then passed back up through every level.
            return fillDocument(document);
        }

        /// <summary>
        /// Fill any type of SwdeSection (for readding without build structure)
        /// </summary>
        /// <param name="section">Container for readed content</param>
        /// <returns>Parameter section, updated with content read from source document</returns>
        private SwdeSection fillAnySection(SwdeSection section)
        {
            string line;
            do
            {
                // Lines are read whole and only their prefix is tested; nothing is stored in the
                // section.
                line = readDataLine();
            } while (!string.IsNullOrEmpty(line) && !line.StartsWith(endSectionPrefix));
            // The loop ends either at an SX line or at end of stream, and only the SX case returns
            // normally.
            if (line.StartsWith(endSectionPrefix))
                return section;

            throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca obiektu {0}!", section), this.currentLineNumber);
        }

        /// <summary>
        /// Fill SwdeDataContextSection
        /// </summary>
        /// <remarks>
        /// SwdeDataContextSection (SN) holds system (NS) and user (NU) data
        /// of Swde document.
        /// </remarks>
        /// <param name="section"></param>
        /// <returns>SwdeDataContextSection</returns>
        private SwdeSection fillDataContextSection(SwdeDataContextSection section)
        {
            // The section content is a run of NS/NU lines ending in SX.
            string line = readDataLine();
            while (!string.IsNullOrEmpty(line) && !line.StartsWith(endSectionPrefix))
            {
                // The separators are the characters '[', ',', ';' and ']'. The limit of 4 leaves
                // any remainder in the fourth element. For example, "NS,A,B;" splits into
                // "NS","A","B","", and A is stored with B as system data.
                string[] linia = line.Split("[,;]".ToCharArray(), 4);// split by ',' and ';'
                if (linia.Length < 3)
                    throw new SwdeReaderException(String.Format("Niepoprawna linia w {0}:\t{1}", section, line), this.currentLineNumber);
                // Only the two fields after the tag are used. NS goes to system data, NU to user
                // data, and any other tag fails.
                if (linia[0].Equals("NS"))
                {
                    section.addSystemData(linia[1].trimStart(), linia[2].trimStart());
                }
                else if (linia[0].Equals("NU"))
                {
                    section.addUserData(linia[1].trimStart(), linia[2].trimStart());
                }
                else
                {
                    throw new SwdeReaderException(String.Format("Nieobsługiwana linia w {0}:\t{1}", section, line), this.currentLineNumber);
                }
                // The next line is read at the end of the body, so the loop test always sees a
                // line that has not yet been processed.
                line = readDataLine();
            }
            // The loop ends either at SX or at end of stream, and only SX is accepted.
            if (line.StartsWith(endSectionPrefix))
                return section;
            throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca sekcji {0}!", section.getSectionType()), this.currentLineNumber);
        }

        /// <summary>
        /// Fill SwdeAttributeRelationSection
        /// </summary>
        /// <remarks>
        /// SwdeAttributeRelationSection (SP) represents defined relations and attributes
        /// in Swde document.
        /// </remarks>
        /// <param name="section"></param>
        /// <returns>SwdeAttributeRelationSection</returns>
        private SwdeSection fillAttributeRelationSection(SwdeAttributeRelationSection section)
        {
            string line = readDataLine();
            while (!string.IsNullOrEmpty(line) && !line.StartsWith(endSectionPrefix))
            {
                // With a limit of 5, "W,G5ROBJ;" splits into "W","G5ROBJ","" (three parts), so the
                // relation is built from the name and the empty trailing part. The tag must be
                // exactly one character, B or W.
                string[] linia = line.Split("[,;]".ToCharArray(), 5);// split by ',' and ';'
                if (linia.Length < 3 || linia[0].Length != 1)
                    throw new SwdeReaderException(String.Format("Niepoprawna linia w {0}:\t{1}", section, line), this.currentLineNumber);
                if (linia[0][0] == 'B')
                {
                    // Attribute lines need a fourth element. A fifth, if present, is passed as the
                    // last constructor argument; otherwise null is passed.
                    if (linia.Length < 4)
                        throw new SwdeReaderException("Niepoprawna linia w sekcji SP:\t" + line, this.currentLineNumber);

                    section.addAttribute(new SwdeAttribute(linia[1].trimStart(),
                        linia[2].trimStart(),
                        linia[3].trimStart(),
                        linia.Length > 4 ? linia[4].trimStart() : null));
                }
                else if (linia[0][0] == 'W')
                {
                    // Relation lines use only the second and third elements; anything after them
                    // is ignored.
                    section.addRelation(new SwdeRelation(linia[1].trimStart(), linia[2].trimStart()));
                }
                else { throw new SwdeReaderException(String.Format("Nieobsługiwana linia w {0}:\t{1}", section, line), this.currentLineNumber); }
                // Advances to the next line, so the loop condition sees it before it is processed.
                line = readDataLine();
            }
            // Only an SX line ends the section successfully; end of stream falls through to the
            // error.
            if (line.StartsWith(endSectionPrefix))
                return section;
            throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca sekcji {0}!", section.getSectionType()), this.currentLineNumber);
        }


        /// <summary>
        /// Fill SwdeAttributeRelationSection default
        /// </summary>
        /// <remarks>
        /// SwdeAttributeRelationSection (SP) represents defined relations and attributes
        /// in Swde document.
        /// </remarks>
        /// <param name="section"></param>
        /// <returns>SwdeAttributeRelationSection</returns>
        private SwdeSection fillAttributeRelationSectionDefault(SwdeAttributeRelationSection section)
        {
            /* Atrybuty i relacje (domyślna definicja) */
            string[] linie = new string[]
          {
            @"B,G5BPP,NO,;",
            @"B,G5DIM,ZN,;",
            @"B,G5DOS,ZN,;",
            @"B,G5DTA,DN,;",
            @"B,G5DTD,DN,;",
            @"B,G5DTP,DN,;",
            @"B,G5DTU,DH,;",
            @"B,G5DTW,DH,;",
            @"B,G5DTZ,DN,;",
            @"B,G5DWR,DN,;",
            @"B,G5DWW,DN,;",
            @"B,G5DUP,DN,;",
            @"B,G5DZP,NO,;",
            @"B,G5DZZ,DN,;",
            @"B,G5FUZ,NO,;",
            @"B,G5GMN,ZN,;",
            @"B,G5GSP,NO,;",
            @"B,G5IDB,ZN,;",
            @"B,G5IDD,ZN,;",
            @"B,G5IDJ,ZN,;",
            @"B,G5IDK,ZN,;",
            @"B,G5IDL,ZN,;",
            @"B,G5IDM,ZN,;",
            @"B,G5IDR,ZN,;",
            @"B,G5IDT,ZN,;",
            @"B,G5IJR,ZN,;",
            @"B,G5IPZ,ZN,;",
            @"B,G5KDK,NO,;",
            @"B,G5KOD,ZN,;",
            @"B,G5KRJ,ZN,;",
            @"B,G5LIZ,NO,;",
            @"B,G5LKP,FL,,;",
            @"B,G5LKN,FL,,;",
            @"B,G5LPIS,ZN,;",
            @"B,G5LPRG,ZN,;",
            @"B,G5NPRG,ZN,;",
            @"B,G5LPP,NO,;",
            @"B,G5MIM,ZN,;",
            @"B,G5MSC,ZN,;",
            @"B,G5NAZ,ZN,;",
            @"B,G5NIP,ZN,;",
            @"B,G5NOS,ZN,;",
            @"B,G5NPE,ZN,;",
            @"B,G5NRA,ZN,;",
            @"B,G5NRG,ZN,;",
            @"B,G5NRL,ZN,;",
            @"B,G5NRO,ZN,;",
            @"B,G5NRP,ZN,;",
            @"B,G5NRR,ZN,;",
            @"B,G5NRZ,ZN,;",
            @"B,G5NSK,ZN,;",
            @"B,G5NSR,ZN,;",
            @"B,G5NZR,ZN,;",
            @"B,G5NZW,ZN,;",
            @"B,G5OBL,ZN,;",
            @"B,G5OBP,NO,;",
            @"B,G5OIM,ZN,;",
            @"B,G5OPD,ZN,;",
            @"B,G5OZK,ZN,;",
            @"B,G5OZR,ZN,;",
            @"B,G5OFU,ZN,;",
            @"B,G5OPR,ZN,;",
            @"B,G5OZU,ZN,;",
            @"B,G5PCZ,ZN,;",
            @"B,G5PEU,FL,,;",
            @"B,G5PEW,FL,,;",
            @"B,G5PPP,FL,,;",
            @"B,G5PIM,ZN,;",
            @"B,G5PLC,NO,;",
            @"B,G5PRZ,NO,;",
            @"B,G5PSL,NO,;",
            @"B,G5PWJ,ZN,;",
            @"B,G5RBB,NO,;",
            @"B,G5RBM,NO,;",
            @"B,G5RGN,ZN,;",
            @"B,G5RPP,NO,;",
            @"B,G5RWD,NO,;",
            @"B,G5RWDZ,NO,;",
            @"B,G5RWŁ,NO,;",
            @"B,G5RWZ,NO,;",
            @"B,G5RZG,NO,;",
            @"B,G5RZN,ZN,;",
            @"B,G5SCN,NO,;",
            @"B,G5STB,NO,;",
            @"B,G5STI,NO,;",
            @"B,G5STZ,ZN,;",
            @"B,G5SYG,ZN,;",
            @"B,G5TAR,NO,;",
            @"B,G5TJR,NO,;",
            @"B,G5TLOK,NO,;",
            @"B,G5TPZ,NO,;",
            @"B,G5UD,UL,;",
            @"B,G5ULC,ZN,;",
            @"B,G5WJD,ZN,;",
            @"B,G5WRT,NO,;",
            @"B,G5ZRD,NO,;",
            @"W,G5RMˇŻ;",
            @"W,G5ROBJ;",
            @"W,G5RADR;",
            @"W,G5RBUD;",
            @"W,G5RDOK;",
            @"W,G5RDZE;",
            @"W,G5REPZ;",
            @"W,G5RJDR;",
            @"W,G5RJEW;",
            @"W,G5RJRO;",
            @"W,G5RJRW;",
            @"W,G5RKRG;",
            @"W,G5ROBR;",
            @"W,G5RPOD;",
            @"W,G5RPRZ;",
            @"W,G5RPWD;",
            @"W,G5RPWŁ;",
            @"W,G5RSKD;",
            @"W,G5RSZD;",
            @"W,G5RWŁD;",
            @"W,G5RWŁS;",
            @"W,G5RWPZ;",
            @"W,G5RŻONA;"
          };
            // The built-in lines go through the same checks and constructors as
            // fillAttributeRelationSection, so the table must keep that syntax. Any error raised
            // here reports the current source line number, not a position in this table.
            foreach (string linia in linie)
            {
                // "B,G5DIM,ZN,;" splits into exactly five parts, "B","G5DIM","ZN","","", so the
                // attribute receives empty fourth and fifth values.
                string[] linia_split = linia.Split("[,;]".ToCharArray(), 5);// split by ',' and ';'
                if (linia_split.Length < 3 || linia_split[0].Length != 1)
                    throw new SwdeReaderException(String.Format("Niepoprawna linia w {0}:\t{1}", section, linia), this.currentLineNumber);
                if (linia_split[0][0] == 'B')
                {
                    if (linia_split.Length < 4)
                        throw new SwdeReaderException("Niepoprawna linia w sekcji SP:\t" + linia, this.currentLineNumber);

                    section.addAttribute(new SwdeAttribute(linia_split[1].trimStart(),
                        linia_split[2].trimStart(),
                        linia_split[3].trimStart(),
                        linia_split.Length > 4 ? linia_split[4].trimStart() : null));
                }
                else if (linia_split[0][0] == 'W')
                {
                    section.addRelation(new SwdeRelation(linia_split[1].trimStart(), linia_split[2].trimStart()));
                }
                else { throw new SwdeReaderException(String.Format("Nieobsługiwana linia w {0}:\t{1}", section, linia), this.currentLineNumber); }
            }
            // No source line is read, so the reader's position and line counter are unchanged by
            // this method.
            return section;
        }

        /// <summary>
        /// Fill SwdeEntitySection
        /// </summary>
        /// <remarks>
        /// SwdeEntitySection (ST) represents defined entities and their attributes/relations
        /// in SWDE Document
        /// </remarks>
        /// <param name="section">SwdeEntititySection</param>
        /// <returns>SwdeEntitySection</returns>
        private SwdeSection fillEntitySection(SwdeEntitySection section)
        {
            // The first line must be a TD header. Each entity block then runs until its X line,
            // and the section ends at SX.
            string line = readDataLine();
            while (!string.IsNullOrEmpty(line) && !line.StartsWith(endSectionPrefix))
            {
                // "TD,G5JEW,RO;" splits into "TD","G5JEW","RO","". Because the length is 4, the
                // fourth element is passed to the entity instead of null.
                string[] linia = line.Split("[,;]".ToCharArray(), 4);
                if (linia.Length < 3)
                    throw new SwdeReaderException(String.Format("Niepoprawna linia w {0}:\t{1}", section, line), this.currentLineNumber);
                // Each entity block must open with a TD line. The lines up to its X line describe
                // the entity's attributes and relations.
                if (!linia[0].Equals("TD"))
                    throw new SwdeReaderException("Niepoprawna linia w sekcji ST:\t" + line, this.currentLineNumber);

                SwdeEntity entity = new SwdeEntity(linia[1].trimStart(), linia[2].trimStart(), linia.Length == 4 ? linia[3].trimStart() : null);


                // Reads the first line of the entity body.
                line = readDataLine();
                // Stops on X (the normal end), or on SX or end of stream, which are rejected below
                // as a missing subsection end.
                while (!string.IsNullOrEmpty(line) && !line.StartsWith(endSubSectionPrefix) && !line.StartsWith(endSectionPrefix))
                {
                    // No limit is given here, so every separator adds an element. "TP,G5IDJ;"
                    // gives "TP","G5IDJ","" (length 3), and that third element is passed to the
                    // attribute.
                    linia = line.Split("[,;]".ToCharArray());
                    if (linia.Length < 2)
                        throw new SwdeReaderException(String.Format("Niepoprawna linia w {0}:\t{1}", section, line), this.currentLineNumber);

                    if (linia[0].Equals("TP"))
                    {
                        bool writable = false;
                        // Each branch reads one line ahead to look for optional modifier lines.
                        // The line left over is the next item, so the loop must not read again at
                        // the end of its body. For example, "TP,G5RPP;" followed by "TPW;" marks
                        // that attribute writable and consumes the TPW line.
                        line = readDataLine();
                        if (line.StartsWith("TPW"))
                        {
                            writable = true;
                            line = readDataLine();
                        }
                        // A TPN line after the optional TPW line is consumed and changes nothing.
                        if (line.StartsWith("TPN"))
                        {
                            line = readDataLine();
                        }
                        SwdeEntityAttribute attribute = new SwdeEntityAttribute(linia[1].trimStart(),
                                                                             writable,
                                                                             linia.Length == 3 ? linia[2].trimStart() : null);
                        entity.addAttribute(attribute);
                    }
                    else if (linia[0].Equals("WR"))
                    {
                        bool writable = false;
                        // This uses the same lookahead as TP: a WW line marks the relation
                        // writable, and a WN line is consumed without effect.
                        line = readDataLine();
                        if (line.StartsWith("WW"))
                        {
                            writable = true;
                            line = readDataLine();
                        }
                        if (line.StartsWith("WN"))
                        {
                            line = readDataLine();
                        }
                        // Unlike SwdeEntityAttribute, the writable flag is the last argument here.
                        SwdeEntityRelation relation = new SwdeEntityRelation(linia[1].trimStart(),
                                                             linia.Length == 3 ? linia[2].trimStart() : null, writable);
                        entity.addRelation(relation);
                    }
                    else if (linia[0].Equals("WE"))
                    {
                        // WE lines add nothing to the entity. The WE line and an optional WP line
                        // after it are simply skipped.
                        line = readDataLine();
                        if (line.StartsWith("WP"))
                        {
                            line = readDataLine();
                        }
                    }
                    else { throw new SwdeReaderException(String.Format("Nieobsługiwana linia w {0}:\t{1}", section, line), this.currentLineNumber); }
                }
                // Reached when the inner loop stops on an SX line instead of the entity's X line.
                if (!line.StartsWith(endSubSectionPrefix))
                    throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca podsekcji {0}.{1}!", section.getSectionType(), entity.getCode()), this.currentLineNumber);

                // The entity is added only after its X line is seen, so a block that fails leaves
                // nothing partial in the section.
                section.addEntity(entity);

                // Moves past the X line to the next TD header or to SX.
                line = readDataLine();
            }
            // The outer loop has stopped either on SX or at end of stream, and only SX is
            // accepted.
            if (!line.StartsWith(endSectionPrefix))
                throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca sekcji {0}!", section.getSectionType()), this.currentLineNumber);
            return section;
        }

        /// <summary>
        /// Fill SwdeEntitySection default
        /// </summary>
        /// <remarks>
        /// SwdeEntitySection (ST) represents defined entities and their attributes/relations
        /// in SWDE Document
        /// </remarks>
        /// <param name="section">SwdeEntititySection</param>
        /// <returns>SwdeEntitySection</returns>
        private SwdeSection fillEntitySectionDefault(SwdeEntitySection section)
        {
            /* Encje (defaultowa definicja) */
            string[] linie = new string[]
          {
            @"TD,G5JEW,RO;",
            @"TP,G5IDJ;",
            @"TP,G5PEW;",
            @"TP,G5NAZ;",
            @"TP,G5DTW;",
            @"TP,G5DTU;",
            @"WR,G5RKRG;",
            @"WW;",
            @"X;",
            @"TD,G5OBR,RO;",
            @"TP,G5NRO;",
            @"TP,G5PEW;",
            @"TP,G5NAZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5RJEW; ",
            @"X; ",
            @"TD,G5RST,RO; ",
            @"TP,G5IDR; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"X; ",
            @"TD,G5OSF,RD; ",
            @"TP,G5STI; ",
            @"TP,G5PLC; ",
            @"TP,G5PSL; ",
            @"TP,G5NIP; ",
            @"TP,G5NZW; ",
            @"TP,G5PIM; ",
            @"TP,G5DIM; ",
            @"TP,G5OIM; ",
            @"TP,G5MIM; ",
            @"TP,G5OBL; ",
            @"TP,G5DOS; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RADR; ",
            @"X; ",
            @"TD,G5MLZ,RD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RŻONA; ",
            @"WR,G5RMˇŻ; ",
            @"X; ",
            @"TD,G5INS,RD; ",
            @"TP,G5STI; ",
            @"TP,G5NPE; ",
            @"TP,G5NSK; ",
            @"TP,G5RGN; ",
            @"TP,G5NIP; ",
            @"TP,G5NZR; ",
            @"TP,G5NRR; ",
            @"TP,G5NSR; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RADR; ",
            @"X; ",
            @"TD,G5OSZ,RD; ",
            @"TP,G5STI; ",
            @"TP,G5NPE",
            @"TP,G5NSK; ",
            @"TP,G5RGN; ",
            @"TP,G5NIP; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RSKD; ",
            @"WW; ",
            @"WR,G5RSZD; ",
            @"WW; ",
            @"WR,G5RADR; ",
            @"X; ",
            @"TD,G5JDR,RC; ",
            @"TP,G5TJR; ",
            @"TP,G5IJR; ",
            @"TP,G5RWŁ; ",
            @"TP,G5RGN; ",
            @"TP,G5LPIS; ",
            @"TP,G5GSP; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WE,G5RWŁS; ",
            @"WE,G5RWŁD; ",
            @"WR,G5ROBR; ",
            @"X; ",
            @"TD,G5UDZ,RD; ",
            @"TP,G5UD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RPOD; ",
            @"WR,G5RWŁS; ",
            @"X; ",
            @"TD,G5UDW,RD; ",
            @"TP,G5RWD; ",
            @"TP,G5UD; ",
            @"TP,G5DWW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RPOD; ",
            @"WR,G5RWŁD; ",
            @"X; ",
            @"TD,G5JRZ,RD; ",
            @"TP,G5PRZ; ",
            @"TP,G5UD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RDOK; ",
            @"WW; ",
            @"WR,G5RJRW; ",
            @"WR,G5RJRO; ",
            @"X; ",
            @"TD,G5DZE,RO; ",
            @"TP,G5IDD; ",
            @"TP,G5IDR; ",
            @"TP,G5NOS; ",
            @"TP,G5WRT; ",
            @"TP,G5DWR; ",
            @"TP,G5PEW; ",
            @"TP,G5DZP; ",
            @"TP,G5RZN; ",
            @"TP,G5DWW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RADR; ",
            @"WW; ",
            @"WR,G5RPWŁ; ",
            @"WW; ",
            @"WR,G5RPWD; ",
            @"WW; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5RJDR; ",
            @"X; ",
            @"TD,G5KLU,RD; ",
            @"TP,G5OFU; ",
            @"TP,G5OZU; ",
            @"TP,G5OZK; ",
            @"TP,G5PEW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RDZE; ",
            @"X; ",
            @"TD,G5BUD,RO; ",
            @"TP,G5IDB; ",
            @"TP,G5FUZ; ",
            @"TP,G5WRT; ",
            @"TP,G5DWR; ",
            @"TP,G5RBB; ",
            @"TP,G5PEW; ",
            @"TP,G5LKP; ",
            @"TP,G5LKN; ",
            @"TP,G5PEU; ",
            @"TP,G5RZN; ",
            @"TP,G5SCN; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RADR; ",
            @"WW; ",
            @"WR,G5RPWŁ; ",
            @"WW; ",
            @"WR,G5RPWD; ",
            @"WW; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5RDOK; ",
            @"WW; ",
            @"WR,G5RJDR; ",
            @"WR,G5RDZE; ",
            @"WW; ",
            @"X; ",
            @"TD,G5LKL,RD; ",
            @"TP,G5IDL; ",
            @"TP,G5TLOK; ",
            @"TP,G5PEW; ",
            @"TP,G5PPP; ",
            @"TP,G5LIZ; ",
            @"TP,G5LPP; ",
            @"TP,G5RPP; ",
            @"TPW; ",
            @"TP,G5WRT; ",
            @"TP,G5DWR; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RJDR; ",
            @"WR,G5RADR; ",
            @"WR,G5RPWŁ; ",
            @"WW; ",
            @"WR,G5RDOK; ",
            @"WW; ",
            @"WR,G5RBUD; ",
            @"X; ",
            @"TD,G5UZG,RO; ",
            @"TP,G5IDT; ",
            @"TP,G5OFU; ",
            @"TP,G5PEW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5ROBR; ",
            @"X; ",
            @"TD,G5KKL,RO; ",
            @"TP,G5IDK; ",
            @"TP,G5OZU; ",
            @"TP,G5OZK; ",
            @"TP,G5PEW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5ROBR; ",
            @"X; ",
            @"TD,G5ADR,RD; ",
            @"TP,G5TAR; ",
            @"TP,G5NAZ; ",
            @"TP,G5KRJ; ",
            @"TP,G5WJD; ",
            @"TP,G5PWJ; ",
            @"TP,G5GMN; ",
            @"TP,G5ULC; ",
            @"TP,G5NRA; ",
            @"TP,G5NRL; ",
            @"TP,G5MSC; ",
            @"TP,G5KOD; ",
            @"TP,G5PCZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5PZG,RP; ",
            @"TP,G5NRP; ",
            @"TP,G5OZR; ",
            @"TP,G5STB; ",
            @"TP,G5ZRD; ",
            @"TP,G5BPP; ",
            @"TP,G5RZG; ",
            @"TP,G5NPRG; ",
            @"TP,G5LPRG; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"X; ",
            @"TD,G5ZMN,RD; ",
            @"TP,G5NRZ; ",
            @"TP,G5STZ; ",
            @"TP,G5TPZ; ",
            @"TP,G5RWZ; ",
            @"TP,G5DTA; ",
            @"TP,G5DZZ; ",
            @"TP,G5DTZ; ",
            @"TP,G5NAZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RDOK; ",
            @"WW; ",
            @"WR,G5ROBJ; ",
            @"WW; ",
            @"WR,G5RPOD; ",
            @"WW; ",
            @"X; ",
            @"TD,G5DOK,RD; ",
            @"TP,G5IDM; ",
            @"TP,G5KDK; ",
            @"TP,G5DTD; ",
            @"TP,G5DTP; ",
            @"TP,G5NSR; ",
            @"TP,G5SYG; ",
            @"TP,G5OPD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RDOK; ",
            @"WW; ",
            @"X; ",
            @"TD,G5GRN,RL; ",
            @"TP,G5NRG; ",
            @"TP,G5OZR; ",
            @"TP,G5RZG; ",
            @"TP,G5LPRG; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"X; ",
            @"TD,G5DZW,RC; ",
            @"TP,G5IPZ; ",
            @"TP,G5RGN; ",
            @"TP,G5LPIS; ",
            @"TP,G5GSP; ",
            @"TP,G5RWDZ; ",
            @"TP,G5OPR; ",
            @"TP,G5DUP; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RDOK; ",
            @"WW; ",
            @"WE,G5RWPZ; ",
            @"WE,G5RPRZ; ",
            @"X; ",
            @"TD,G5UDD,RD; ",
            @"TP,G5UD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RPOD; ",
            @"WR,G5RWPZ; ",
            @"X; ",
            @"TD,G5PDZ,RD; ",
            @"TP,G5UD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RPRZ; ",
            @"WR,G5REPZ; ",
            @"WW; ",
            @"X; ",
            @"TD,G5O_JEW,RD; ",
            @"TP,G5IDJ; ",
            @"TP,G5PEW; ",
            @"TP,G5NAZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"X; ",
            @"TD,G5O_OBR,RD; ",
            @"TP,G5NRO; ",
            @"TP,G5PEW; ",
            @"TP,G5NAZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5RJEW; ",
            @"X; ",
            @"TD,G5O_DZE,RD; ",
            @"TP,G5IDD; ",
            @"TP,G5IDR; ",
            @"TP,G5NOS; ",
            @"TP,G5WRT; ",
            @"TP,G5DWR; ",
            @"TP,G5PEW; ",
            @"TP,G5DZP; ",
            @"TP,G5RZN; ",
            @"TP,G5DWW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RADR; ",
            @"WW; ",
            @"WR,G5RPWŁ; ",
            @"WW; ",
            @"WR,G5RPWD; ",
            @"WW; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5RJDR; ",
            @"X; ",
            @"TD,G5O_BUD,RD; ",
            @"TP,G5IDB; ",
            @"TP,G5FUZ; ",
            @"TP,G5WRT; ",
            @"TP,G5DWR; ",
            @"TP,G5RBB; ",
            @"TP,G5PEW; ",
            @"TP,G5LKP; ",
            @"TP,G5LKN; ",
            @"TP,G5PEU; ",
            @"TP,G5RZN; ",
            @"TP,G5SCN; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"WR,G5RADR; ",
            @"WW; ",
            @"WR,G5RPWŁ; ",
            @"WW; ",
            @"WR,G5RPWD; ",
            @"WW; ",
            @"WR,G5RKRG; ",
            @"WW; ",
            @"WR,G5RDOK; ",
            @"WW; ",
            @"WR,G5RJDR; ",
            @"WR,G5RDZE; ",
            @"WW; ",
            @"X; ",
            @"TD,G5G_JEW,RO; ",
            @"TP,G5IDJ; ",
            @"TP,G5NAZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5G_OBR,RO; ",
            @"TP,G5NRO; ",
            @"TP,G5NAZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5G_RST,RO; ",
            @"TP,G5IDR; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5G_DZE,RO; ",
            @"TP,G5IDD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5G_KKL,RO; ",
            @"TP,G5IDK; ",
            @"TP,G5OZU; ",
            @"TP,G5OZK; ",
            @"TP,G5PEW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5G_BUD,RO; ",
            @"TP,G5IDB; ",
            @"TP,G5FUZ; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5G_UZG,RO; ",
            @"TP,G5IDT; ",
            @"TP,G5OFU; ",
            @"TP,G5PEW; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
            @"TD,G5GRP_DZE,RP; ",
            @"TP,G5IDD; ",
            @"TP,G5DTW; ",
            @"TP,G5DTU; ",
            @"X; ",
          };
            // Walks the built-in table with an index in place of readDataLine. It repeats
            // fillEntitySection's logic step for step, including the one-line lookahead after TP,
            // WR and WE.
            int lineIndex = 0;
            string linia = "";
            while (lineIndex < linie.Length)
            {
                // The index must point at a TD line here. The loop ends exactly when the final X
                // line has been consumed by the inner loop.
                linia = linie[lineIndex++];
                string[] linia_split = linia.Split("[,;]".ToCharArray(), 4);
                if (linia_split.Length < 3)
                    throw new SwdeReaderException(String.Format("Niepoprawna linia w {0}:\t{1}", section, linia), this.currentLineNumber);
                if (!linia_split[0].Equals("TD"))
                    throw new SwdeReaderException("Niepoprawna linia w sekcji ST:\t" + linia, this.currentLineNumber);

                SwdeEntity entity = new SwdeEntity(linia_split[1].trimStart(), 
                    linia_split[2].trimStart(), linia_split.Length == 4 ? linia_split[3].trimStart() : null);


                // Loads the first body line of this entity block.
                linia = linie[lineIndex++];
                while (!string.IsNullOrEmpty(linia) && !linia.StartsWith(endSubSectionPrefix) && !linia.StartsWith(endSectionPrefix))
                {
                    // "TP,G5NAZ; " splits into "TP","G5NAZ"," ". A line with no separator after
                    // the name, such as "TP,G5NPE", gives length 2, so null is passed as the
                    // attribute's third argument.
                    linia_split = linia.Split("[,;]".ToCharArray());
                    if (linia_split.Length < 2)
                        throw new SwdeReaderException(String.Format("Niepoprawna linia w {0}:\t{1}", section, linia), this.currentLineNumber);

                    if (linia_split[0].Equals("TP"))
                    {
                        bool writable = false;
                        // This uses the same lookahead as the file parser. In the G5LKL block,
                        // "TP,G5RPP; " followed by "TPW; " makes that attribute writable.
                        linia = linie[lineIndex++];
                        if (linia.StartsWith("TPW"))
                        {
                            writable = true;
                            linia = linie[lineIndex++];
                        }
                        if (linia.StartsWith("TPN"))
                        {
                            linia = linie[lineIndex++];
                        }
                        SwdeEntityAttribute attribute = new SwdeEntityAttribute(linia_split[1].trimStart(),
                                                                             writable,
                                                                             linia_split.Length == 3 ? linia_split[2].trimStart() : null);
                        entity.addAttribute(attribute);
                    }
                    else if (linia_split[0].Equals("WR"))
                    {
                        bool writable = false;
                        // WW after a WR line marks the relation writable. In the default table
                        // most WR lines are either followed by WW or left without it.
                        linia = linie[lineIndex++];
                        if (linia.StartsWith("WW"))
                        {
                            writable = true;
                            linia = linie[lineIndex++];
                        }
                        if (linia.StartsWith("WN"))
                        {
                            linia = linie[lineIndex++];
                        }
                        SwdeEntityRelation relation = new SwdeEntityRelation(linia_split[1].trimStart(),
                                                             linia_split.Length == 3 ? linia_split[2].trimStart() : null, writable);
                        entity.addRelation(relation);
                    }
                    else if (linia_split[0].Equals("WE"))
                    {
                        // WE lines in the default table add nothing to the entity.
                        linia = linie[lineIndex++];
                        if (linia.StartsWith("WP"))
                        {
                            linia = linie[lineIndex++];
                        }
                    }
                    else { throw new SwdeReaderException(String.Format("Nieobsługiwana linia w {0}:\t{1}", section, linia), this.currentLineNumber); }
                }
                // Every block in the table must end in an X line, or an exception is raised with
                // the current source line number.
                if (!linia.StartsWith(endSubSectionPrefix))
                    throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca podsekcji {0}.{1}!", section.getSectionType(), entity.getCode()), this.currentLineNumber);

                // The entity is added in table order; the section receives one entity for each TD
                // line.
                section.addEntity(entity);
            }
            // No source line is read, so the reader's position and line counter are unchanged by
            // this method.
            return section;
        }

        /// <summary>
        /// Fill SwdeDataSection
        /// </summary>
        /// <param name="section"></param>
        /// <returns>Parameter <c>section</c> if reading processes without interrupt</returns>
        /// <exception cref="SwdeReaderException">When any line invalid</exception>
        private SwdeSection fillDataSection(SwdeDataSection section)
        {
            // The cast requires the document's ST entry to be a SwdeEntitySection. When the file
            // has no ST section, fillDocument adds the default one before calling this.
            SwdeEntitySection entitySection = (SwdeEntitySection)section.getDocument().getSection(SwdeSectionType.ST);

            string line = readDataLine();
            while (!string.IsNullOrEmpty(line) && !line.StartsWith(endSectionPrefix))
            {
                // The limit of 7 keeps a remainder in the seventh element, and a record header
                // needs at least six. For example, "RO,A,G5DZE,1,2,3;" gives seven parts, the last
                // one empty. Index 2 names the entity and table, index 1 goes to a new table, and
                // indexes 3 to 5 go to the record.
                string[] linia = line.Split("[,;]".ToCharArray(), 7);
                if (linia.Length < 6)
                    throw new SwdeReaderException(string.Format("Niepoprawna linia w sekcji {0}:\t{1} !",
                        section.getSectionType().toString(), line),
                        this.currentLineNumber);

                string tableName = linia[2].trimStart();

                // Tables are created lazily the first time a name appears, then reused for later
                // records with the same name.
                SwdeDataTable table = section.getTable(tableName);

                if (table == null)
                {
                    SwdeEntity entity = entitySection.getEntity(tableName);
                    if (entity == null)
                        throw new SwdeReaderException(string.Format("Brak definicji encji '{0}' w sekcji '{1}'!",
                            tableName, entitySection.getSectionType().toString()), this.currentLineNumber);

                    // The type check runs only when a table is created. The first field must equal
                    // the entity type code, and later records for the same table are not checked
                    // again.
                    if (!linia[0].Equals(entity.getEntityType().getCode()))
                        throw new SwdeReaderException(string.Format("Niezgodność typu encji '{0}' z typem rekodu '{1}' (linia: {2})",
                            entity.getEntityType().getCode(), linia[0], this.currentLineNumber), this.currentLineNumber);
                    // The table keeps the index-1 value from the record that created it; the same
                    // field in later records of that table is not used.
                    table = new SwdeDataTable(linia[1].trimStart(), entity);

                    section.addTable(table);
                }
                SwdeDataRecord record = new SwdeDataRecord(linia[3].trimStart(),
                    linia[4].trimStart(), linia[5].trimStart());

                // fillDataRecord consumes the record body through its X line, so the next read
                // here returns the next record header or SX.
                table.addRecord(fillDataRecord(section, table, record));

                line = readDataLine();


            }
            // The loop stopped on SX or at end of stream, and only SX is accepted.
            if (line.StartsWith(endSectionPrefix))
                return section;

            throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca sekcji {0}!", section.getSectionType()), this.currentLineNumber);
        }

        /// <summary>
        /// Fill SwdeGraphicDesignSection
        /// </summary>
        /// <param name="section"></param>
        /// <returns>Parameter <c>section</c></returns>
        private SwdeSection fillGraphicDesignSection(SwdeGraphicDesignSection section)
        {
            // SG content is skipped through its SX line, so the returned section has no parsed
            // content.
            return fillAnySection(section);
        }

        /// <summary>
        /// Fill SwdeDataRecord with reading access to source document
        /// </summary>
        /// <param name="record"></param>
        /// <returns>Fillde data record</returns>
        /// <exception cref="SwdeReaderException">When any line invalid</exception>
        private SwdeDataRecord fillDataRecord(SwdeDataSection section, SwdeDataTable table, SwdeDataRecord record)
        {
            // A record body runs from the line after its header to an X line. SX or end of stream
            // before that line is an error.
            string line = readDataLine();
            while (!string.IsNullOrEmpty(line) && !line.StartsWith(endSubSectionPrefix)
                && !line.StartsWith(endSectionPrefix))
            {
                // The limit of 6 leaves room for a point line's tag, kind and three values, plus a
                // trailing remainder.
                string[] linia = line.Split("[,;]".ToCharArray(), 6);
                if (linia.Length < 2)
                    throw new SwdeReaderException(
                        string.Format("Niepoprawna linia w {0}/{1}:\t{2} !\nNr linii: {3}",
                        section, table, line, this.currentLineNumber),
                        this.currentLineNumber);
                // A P line sets a single point as the record's geometry, replacing whatever was
                // set before.
                if (linia[0].Equals("P"))
                {
                    try
                    {
                        record.setGeoObject(createGeoPoint(linia));
                    }
                    catch (ArgumentException ae)
                    {
                        // createGeoPoint signals bad input with an ArgumentException that has no
                        // message. It is rewrapped here so the error names the section, table and
                        // source line.
                        throw new SwdeReaderException(string.Format("Niepoprawna linia w {0}/{1}:\t{2} !\nNr linii: {3}", 
						section, table, line, this.currentLineNumber),
						this.currentLineNumber, ae);
                    }
                }
                else if (linia[0].Equals("GL"))
                {
                    // RO records collect polygon parts. A polygon set by an earlier GL block in
                    // the same record is reused, so several GL blocks add parts to one polygon.
                    // The cast expects any earlier geometry to be a polygon.
                    if (SwdeEntityType.RO == table.getEntityType())
                    {
                        SwdeGeoPolygon geoPolygon = (SwdeGeoPolygon)record.getGeoObject();
                        if (geoPolygon == null)
                            geoPolygon = new SwdeGeoPolygon();
                        record.setGeoObject(fillGeoPolygon(geoPolygon));
                    }
                    else if (SwdeEntityType.RL == table.getEntityType())
                    {
                        // RL records get a new line object for each GL block, so a later block
                        // replaces an earlier one.
                        record.setGeoObject(fillGeoLine(new SwdeGeoLine()));
                    }
                    else
                    {
                        // Only RO and RL tables accept GL blocks; any other entity type is
                        // rejected.
                        throw new SwdeReaderException(string.Format("Niepoprawny typ encji '{0}' dla geosekcji:\t{1} !\nNr linii: {2}",
                            table.getEntityType(), line, this.currentLineNumber),
                            this.currentLineNumber);
                    }
                }
                else if (linia[0].Equals("D"))
                {
                    // D lines need four elements. The attribute code is at index 1 and the value
                    // at index 3, while index 2 is not used.
                    if (linia.Length < 4)
                        throw new SwdeReaderException(string.Format("Niepoprawna linia w {0}/{1}:\t{2} !\nNr linii: {3}", 
						section, table, line, this.currentLineNumber),
						this.currentLineNumber);
                    record.addAttributeValue(linia[1].trimStart(), linia[3].trimStart());
                }
                else if (linia[0].Equals("WG"))
                {
                    // WG lines pass three fields to the record's relation pointers. WL lines below
                    // pass two, with null in the middle position.
                    if (linia.Length < 4)
                        throw new SwdeReaderException(string.Format("Niepoprawna linia w {0}/{1}:\t{2} !\nNr linii: {3}", 
						section, table, line, this.currentLineNumber),
						this.currentLineNumber);
                    record.addRelationPointer(linia[1].trimStart(), linia[2].trimStart(), linia[3].trimStart());
                }
                else if (linia[0].Equals("WL"))
                {
                    if (linia.Length < 3)
                        throw new SwdeReaderException(string.Format("Niepoprawna linia w {0}/{1}:\t{2} !\nNr linii: {3}", 
						section, table, line, this.currentLineNumber),
						this.currentLineNumber);
                    record.addRelationPointer(linia[1].trimStart(), null, linia[2].trimStart());
                }
                else
                {
                    throw new SwdeReaderException(
                        string.Format("Nieobsługiwana linia w {0}/{1}:\t{2}\nNr linii: {3}", 
						section, table, line, this.currentLineNumber),
                        this.currentLineNumber);
                }
                // The next line is read here because none of the branches above read ahead, except
                // the GL helpers, which stop after their GX line.
                line = readDataLine();
            }
            // The record is returned only when an X line was reached; an SX line before it is an
            // error.
            if (!line.StartsWith(endSubSectionPrefix))
                throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca podsekcji {0}/RecordId={1}!\nNr linii: {2}", section.getSectionType(), record.getRecordId(), this.currentLineNumber), this.currentLineNumber);

            return record;
        }

        /// <summary>
        /// Create SwdeGeoPoint from splitted string
        /// </summary>
        /// <param name="splitted">Splitted String (refactored from SWDE documento line (record))</param>
        /// <returns>SwdeGeoPoint</returns>
        private SwdeGeoPointBase createGeoPoint(string[] splitted)
        {
            // The array is changed in place: indexes 1 and 2 are replaced by their trimStart
            // results.
            if (splitted.Length < 3) throw new ArgumentException();
            splitted[1] = splitted[1].trimStart();
            splitted[2] = splitted[2].trimStart();

            // With limit 6, "P,G,7,10,20;" gives "P","G","7","10","20","", which builds
            // SwdeGeoPoint("7","10","20"). "P,P,7,8;" gives five parts and builds
            // SwdeGeoPointRef("7","8"). A K kind needs only index 2 and passes null as the first
            // argument.
            if (splitted[1].Equals("G"))
            {
                if (splitted.Length < 5) throw new ArgumentException();

                return new SwdeGeoPoint(splitted[2], splitted[3].trimStart(), splitted[4].trimStart());
            }
            else if (splitted[1].Equals("P"))
            {
                if (splitted.Length < 4) throw new ArgumentException();
                return new SwdeGeoPointRef(splitted[2], splitted[3].trimStart());
            }
            else if (splitted[1].Equals("K"))//linie bez atrybutów (ewentualnie tylko z atrybutami systemowymi 0____) występują
                //w tych miejscach gdzie tworzymy punkt z parametru x = <wartość>
                return new SwdeGeoPointRef(null, splitted[2]);
            else throw new ArgumentException();
        }

        /// <summary>
        /// Fill SwdeGeoLine
        /// </summary>
        /// <param name="geoLine"></param>
        /// <returns>SwdeGeoLine object with points</returns>
        private SwdeGeoLine fillGeoLine(SwdeGeoLine geoLine)
        {
            // Points are appended to the list obtained from the line itself, so the returned
            // geoLine already holds them.
            SwdeGeoPointList geoPointList = geoLine.getPoints();
            string line = readDataLine();
            while (!string.IsNullOrEmpty(line) && !line.StartsWith(endGeoSectionPrefix) && !line.StartsWith(endSectionPrefix))
            {
                string[] linia = line.Split("[,;]".ToCharArray(), 6);
                // Point lines are not length-checked here. createGeoPoint validates them, and its
                // ArgumentException is not caught in this method, so readDocument wraps it with
                // the line number.
                if (linia[0].Equals("P"))
                {
                    geoPointList.addPoint(createGeoPoint(linia));
                }
                else if (linia[0].Equals("PZ"))
                {
                    // PZ closes the list. Any P lines after it are still passed to the same list
                    // object.
                    geoPointList.close();
                }
                else
                    throw new SwdeReaderException(String.Format("Nieobsługiwana linia w {0}:\t{1}", geoLine, line),
                        this.currentLineNumber);

                line = readDataLine();
            }
            // Only a GX line ends the block successfully; SX or end of stream leads to the error
            // below.
            if (line.StartsWith(endGeoSectionPrefix))
                return geoLine;
            throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca obiektu {0}!", geoLine), this.currentLineNumber);
        }

        /// <summary>
        /// Fill SwdeGeoPolygon
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns>SwdeGeoPolygon object with points (obliged readding hole)</returns>
        private SwdeGeoPolygon fillGeoPolygon(SwdeGeoPolygon polygon)
        {
            // A polygon block consists of K, P, PZ, OAD and OAM lines ending in GX.
            string line = readDataLine();
            // The part currently being filled, or null when no part is open.
            SwdeGeoPointList geoPointList = null;
            // Set by the most recent K line. It applies to every part opened afterwards until
            // another K line changes it.
            bool nextAddAsHole = false;
            while (!string.IsNullOrEmpty(line) && !line.StartsWith(endGeoSectionPrefix) && !line.StartsWith(endSectionPrefix))
            {
                string[] linia = line.Split("[,;]".ToCharArray(), 6);
                // Index 1 is trimmed once here and compared by the K branch. createGeoPoint trims
                // it again for P lines.
                linia[1] = linia[1].trimStart();
                if (linia[0].Equals("K"))
                {
                    // "K,-;" makes the next part a hole, and any other value makes it an outer
                    // part.
                    nextAddAsHole = (linia[1] == "-");
                }
                else if (linia[0].Equals("P"))
                {
                    // The first P line at the start or after a PZ opens a new part with the hole
                    // flag as it is at that moment. For example, K,+ then P, P, PZ, then K,- then
                    // P gives one outer part followed by one hole.
                    if (geoPointList == null)
                        geoPointList = polygon.addPart(nextAddAsHole);
                    geoPointList.addPoint(createGeoPoint(linia));
                }
                else if (linia[0].Equals("PZ"))
                {
                    // A PZ with no open part is accepted and does nothing.
                    if (geoPointList != null)
                        geoPointList.close();
                    // The reset makes the next P line start a new part instead of extending the
                    // closed one.
                    geoPointList = null;
                }
                else if (!linia[0].Equals("OAD") && !linia[0].Equals("OAM"))//jeśli nie są to efekty wykonania op. suma-zdefiniuj/suma-usuń na poligonie
                    throw new SwdeReaderException(String.Format("Nieobsługiwana linia w {0}:\t{1}", polygon, line),
                        this.currentLineNumber);
                // OAD and OAM lines fall through to here without changing the polygon.
                line = readDataLine();
            }
            // Only a GX line ends the block successfully.
            if (line.StartsWith(endGeoSectionPrefix))
                return polygon;
            throw new SwdeReaderException(String.Format("Nie znaleziono sygnatury końca obiektu {0}!", polygon), this.currentLineNumber);
        }

        /// <summary>
        /// <para>
        /// Read new line from source document</para>
        /// <para>This method set incedness the attribute current line number</para>
        /// </summary>
        /// <remarks>
        /// The read line will be trimed and readding from source will jump line
        /// if line is empty or is a comment line
        /// </remarks>
        /// <returns>The current loaded line from document</returns>
        private string readDataLine()
        {
            string line;

            do
            {
                // ReadLine returns null at end of stream, which ends the loop and is returned
                // unchanged.
                line = lineReader.ReadLine();
                if (line != null) 
                { 
                    // Every physical line is counted, including the skipped blank and comment
                    // lines, so the counter matches the line's position in the source.
                    currentLineNumber += 1;
                    // Trimming happens before the comment test, so a line " C;x" is also skipped,
                    // and callers always receive lines without surrounding whitespace.
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith(commentLinePrefix))
                        continue;//jest pusta lub stanowi komentarz - czytamy dalej
                    else
                        break;//nie jest pusta - skaczemy
                }
            } while (line != null);
            // Returns null only at end of stream; any other result is a non-empty, trimmed line.
            return line;
        }

        /// <summary>
        /// Read non-empty line and return this, cutted until semicolon
        /// </summary>
        /// <returns>Line cutted til ';'</returns>
        private string readDataLineToSemicolon()
        {
            string line = readDataLine();
            // Cuts the line before its first ';', so "SN;" becomes "SN". A line without ';' makes
            // IndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
            if (!string.IsNullOrEmpty(line))
                return line.Substring(0, line.IndexOf(';'));
            else
                return line;
        }

        #endregion
    }
}
