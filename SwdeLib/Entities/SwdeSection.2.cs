/*
 * Base for document sections. It ties each section to its document and its section type, both
 * fixed for the section's lifetime.
 */
using System;

namespace SwdeLib.Entities
{
    public abstract class SwdeSection
    {
        private SwdeDocument document;

        private SwdeSectionType sectionType;

        /// <summary>
        /// Rejects a null document or a null type with ArgumentException, so getDocument and
        /// getSectionType never return null.
        /// </summary>
        protected SwdeSection(SwdeDocument document, SwdeSectionType sectionType)
        {
            if (document == null)
            {
                throw new ArgumentException("Dokument nie może być pustą referencją!");
            }

            if (sectionType == null)
            {
                throw new ArgumentException("Typ sekcji nie może być pusty!");
            }

            this.document = document;
            this.sectionType = sectionType;
        }

        public void clear()
        {
        }

        public SwdeDocument getDocument()
        {
            return document;
        }

        public SwdeSectionType getSectionType()
        {
            return sectionType;
        }

        public virtual string toString()
        {
            return string.Format("Sekcja(typ={0})", sectionType);
        }
    }
}
