/*
 * Wraps the list of doneMeasure records so XmlSerializer can read and write a doneMeasures
 * element, and lets callers release every record through one Dispose call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
	#region Includes

	#region Public

	#region Element DoneMeasures from BasePacketXmlElementName

	[Serializable]
	[XmlRoot(ElementName = "doneMeasures")]
	public class DoneMeasures : IDisposable
	{
		private List<DoneMeasure> _listOfDoneMeasures;
		/// <summary>
		/// XmlElement on the list writes each record as its own doneMeasure element, with no extra
		/// wrapping element.
		/// </summary>
		[XmlElement(ElementName = "doneMeasure")]
		public List<DoneMeasure> ListOfDoneMeasures
		{
			get { return this._listOfDoneMeasures; }
			set { this._listOfDoneMeasures = value; }
		}

		public DoneMeasures()
		{
			this._listOfDoneMeasures = new List<DoneMeasure>();
		}

		/// <summary>
		/// Disposes each record, then clears and drops the list. Afterwards ListOfDoneMeasures
		/// returns null, and a second call does nothing because of the null check.
		/// </summary>
		public void Dispose()
		{
			if (this._listOfDoneMeasures != null)
			{
				for (Int32 i = 0; i < this._listOfDoneMeasures.Count; i++)
				{
					this._listOfDoneMeasures[i].Dispose();
				}
				this._listOfDoneMeasures.Clear();
				this._listOfDoneMeasures = null;
			}
		}
	}

	#endregion

	#endregion

	#endregion
}
