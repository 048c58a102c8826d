using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SwdeLib;

namespace SwdeLib.Entities
{
	/// <summary>
	/// Typ sekcji.
	/// </summary>
	public sealed class SwdeSectionType : SwdeObject
	{
		#region public

		/// <summary>
		/// Prywatny konstruktor zapobiega tworzeniu obiektów tego typu poza tą klasą.
		/// </summary>
		private SwdeSectionType( string code, string name )
			:
			base( code, name )
		{
			;
		}

		/// <summary>
		/// Zwraca typ sekcji na podstawie kodu.
		/// </summary>
		public static SwdeSectionType parse( string code )
		{
			// The lookup table is built on the first call, after the static fields already hold
			// their instances.
			if ( allSectionTypes == null )
			{
				// Adding a new section type means adding it here too, or parse will reject its
				// code. Dictionary.Add throws on a duplicate key, so every code must be unique.
				allSectionTypes = new Dictionary<string, SwdeSectionType>( 7 );
				allSectionTypes.Add( SN.getCode(), SN );
				allSectionTypes.Add( SD.getCode(), SD );
				allSectionTypes.Add( SP.getCode(), SP );
				allSectionTypes.Add( ST.getCode(), ST );
				allSectionTypes.Add( SG.getCode(), SG );
				allSectionTypes.Add( SO.getCode(), SO );
			}

			// The default comparer is case-sensitive, so "sn" is not matched. A null code makes
			// ContainsKey throw ArgumentNullException instead of the message below.
			if ( allSectionTypes.ContainsKey( code ) )
				return allSectionTypes[code];

			throw new ArgumentException( string.Format( "Nieobsługiwany kod typu sekcji: '{0}'!", code ) );
		}

		#region Pola statyczne
		/// <summary>
		/// Sekcja kontekstu danych.
		/// </summary>
		public static readonly SwdeSectionType SN = new SwdeSectionType( "SN", "kontekst danych" );

        /// <summary>
        /// Sekcja definicji słowników.
        /// </summary>
        public static readonly SwdeSectionType SD = new SwdeSectionType( "SD", "definicja słowników" );

        /// <summary>
        /// Sekcja deklaracji atrybutów.
        /// </summary>
        public static readonly SwdeSectionType SP = new SwdeSectionType( "SP", "deklaracja atrybutów i relacji" );

        /// <summary>
        /// Sekcja definicji typów obiektów tekstowych.
        /// </summary>
        public static readonly SwdeSectionType ST = new SwdeSectionType( "ST", "definicja typów rekordów" );

        /// <summary>
        /// Sekcja grafiki.
        /// </summary>
        public static readonly SwdeSectionType SG = new SwdeSectionType( "SG", "redakcja graficzna" );

        /// <summary>
        /// Sekcja danych tekstowych.
        /// </summary>
        public static readonly SwdeSectionType SO = new SwdeSectionType( "SO", "dane" );
		#endregion
		#endregion

		#region private

		/// <summary>
		/// This initializer runs during type initialization, before any parse call, so it never
		/// clears a table that is already filled.
		/// </summary>
		private static Dictionary<string, SwdeSectionType> allSectionTypes = null;
		#endregion
	}
}
