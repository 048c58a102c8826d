/*
 * Fixed set of seven entity types, each a code with a descriptive name, where parse maps a code
 * string to the matching shared instance. The lookup table is built on the first parse call, keyed
 * by each instance's getCode(), and reused afterwards.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public sealed class SwdeEntityType : SwdeObject
    {
        /// <summary>
        /// Private, and the class is sealed, so these seven static fields are the only instances
        /// and callers can compare them by reference.
        /// </summary>
        private SwdeEntityType(string code, string name)
            :
            base(code, name)
        {
        }

        public static SwdeEntityType parse(string code)
        {
            // By the time parse runs, type initialization has already set the seven static fields,
            // so they can be added here.
            if (allEntityTypes == null)
            {
                allEntityTypes = new Dictionary<string, SwdeEntityType>(8);

                allEntityTypes.Add(RC.getCode(), RC);
                allEntityTypes.Add(RD.getCode(), RD);
                allEntityTypes.Add(RL.getCode(), RL);
                allEntityTypes.Add(RM.getCode(), RM);
                allEntityTypes.Add(RO.getCode(), RO);
                allEntityTypes.Add(RP.getCode(), RP);
                allEntityTypes.Add(RR.getCode(), RR);
            }

            if (allEntityTypes.ContainsKey(code))
            {
                return allEntityTypes[code];
            }
            else
            {
                // Matching is exact and case-sensitive, so "rc" ends up here, while a null code
                // fails earlier with ArgumentNullException from ContainsKey.
                throw new ArgumentException(String.Format("Nieobsługiwany kod typu encji: '{0}'!", code));
            }
        }

        readonly public static SwdeEntityType RC = new SwdeEntityType("RC", "złożony");
        readonly public static SwdeEntityType RD = new SwdeEntityType("RD", "opisowy");
        readonly public static SwdeEntityType RL = new SwdeEntityType("RL", "liniowy");
        readonly public static SwdeEntityType RM = new SwdeEntityType("RM", "cyfrowy model terenu");
        readonly public static SwdeEntityType RO = new SwdeEntityType("RO", "obszarowy");
        readonly public static SwdeEntityType RP = new SwdeEntityType("RP", "punktowy");
        readonly public static SwdeEntityType RR = new SwdeEntityType("RR", "rastrowy");

        private static Dictionary<string, SwdeEntityType> allEntityTypes = null;
    }
}
