/*
 * Represents one parsed SWDE document: its source, its first line and its sections. Sections are
 * kept both in a dictionary by type and in a list in the order they were added. addSection fills
 * both collections together and allows only one section per type. close walks the list and calls
 * clear on each section.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public class SwdeDocument
    {
        private string documentSource;

        private string firstLine;

        private Dictionary<SwdeSectionType, SwdeSection> sections;

        private List<SwdeSection> sectionsList;

        public SwdeDocument(string documentSource, string firstLine)
        {
            this.documentSource = documentSource;
            this.firstLine = firstLine;
            sections = new Dictionary<SwdeSectionType, SwdeSection>();
            sectionsList = new List<SwdeSection>();
        }

        /// <summary>
        /// Throws InvalidOperationException for a second section of a type that is already present.
        /// It throws before either collection is changed, so the dictionary and the list stay in
        /// step.
        /// </summary>
        public void addSection(SwdeSection section)
        {
            SwdeSectionType sectionType = section.getSectionType();
            if (sections.ContainsKey(sectionType))
            {
                throw new InvalidOperationException(string.Format(
                    "Dokument SWDE zawiera już sekcję typu: '{0}'!", sectionType));
            }

            sections[sectionType] = section;
            sectionsList.Add(section);
        }

        /// <summary>
        /// Visits the sections in the order they were added.
        /// </summary>
        public void close()
        {
            for (int i = 0; i < sectionsList.Count; i++)
            {
                var entry = sectionsList[i];
                entry.clear();
            }
        }

        public bool containsSection(SwdeSectionType sectionType)
        {
            return sections.ContainsKey(sectionType);
        }

        public string getDocumentSource()
        {
            return documentSource;
        }

        public string getFirstLine()
        {
            return firstLine;
        }

        public SwdeSection getSection(int index)
        {
            return sectionsList[index];
        }

        /// <summary>
        /// Converts the text with SwdeSectionType.parse and then looks the section up by type.
        /// </summary>
        public SwdeSection getSection(string sectionType)
        {
            return getSection(SwdeSectionType.parse(sectionType));
        }

        /// <summary>
        /// Throws KeyNotFoundException when there is no section of this type. Call containsSection
        /// first if the section may be absent.
        /// </summary>
        public SwdeSection getSection(SwdeSectionType sectionType)
        {
            return sections[sectionType];
        }

        public int getSectionsCount()
        {
            return sectionsList.Count;
        }

        public Dictionary<SwdeSectionType, SwdeSection>.KeyCollection getSectionTypes()
        {
            return sections.Keys;
        }
    }
}
