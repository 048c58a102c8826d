/*
 * Base for SWDE definitions, holding an immutable code and a display name passed in by the
 * subclass.
 */
using System;

namespace SwdeLib
{
    public abstract class SwdeObject
    {
        private readonly string code;

        private readonly string name;

        protected SwdeObject(string code, string name)
        {
            this.code = code;
            this.name = name;
        }

        public string getCode()
        {
            return code;
        }

        public string getName()
        {
            return name;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string comparison.
        /// </summary>
        public bool isCodeEqual(string code)
        {
            return this.code.Equals(code);
        }

        /// <summary>
        /// Returns false for null; otherwise compares the two codes ordinally.
        /// </summary>
        public bool isCodeEqual(SwdeObject obj)
        {
            if (obj == null)
            {
                return false;
            }

            return code.Equals(obj.code);
        }

        public virtual string toString()
        {
            return code;
        }
    }
}
