/*
 * XML-serializable containers for cue lists and subarea parcels. ArodCue holds repeated cue
 * elements. SubareaParcel exposes its scalar fields as Object properties that read and write the
 * Value of wrapper objects created in its constructor, and it owns two nested land-use objects.
 * Both types dispose their children and then null the references, so their getters return null
 * once Dispose has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
	#region Includes

	#region Public

	#region Element ArodCue from BasePacketDictionaryXmlElementName

	[Serializable]
	[XmlRoot(ElementName = "arodCue")]
	public class ArodCue : IDisposable
	{
		private List<Cue> _listOfCue;
		/// <summary>
		/// XmlElement on a list property makes each Cue a separate cue element directly under
		/// arodCue.
		/// </summary>
		[XmlElement(ElementName = "cue")]
		public List<Cue> ListOfCue
		{
			get { return this._listOfCue; }
			set { this._listOfCue = value; }
		}

		/// <summary>
		/// Starting with an empty list means the getter returns a list, not null, until Dispose
		/// runs.
		/// </summary>
		public ArodCue()
		{
			this._listOfCue = new List<Cue>();
		}

		/// <summary>
		/// Disposes each Cue in order, then clears and nulls the list. The null check turns any
		/// later call into a no-op.
		/// </summary>
		public void Dispose()
		{
			if (this._listOfCue != null)
			{
				for (Int32 i = 0; i < this._listOfCue.Count; i++)
				{
					this._listOfCue[i].Dispose();
				}
				this._listOfCue.Clear();
				this._listOfCue = null;
			}
		}
	}

	#endregion

	#region Element SubareaParcel from DataSetXmlElementName

	[Serializable]
	[XmlRoot(ElementName = "SubareaParcel")]
	public class SubareaParcel : IDisposable
	{
		/// <summary>
		/// Wrapper fields behind the Object properties. The constructor creates every one, because
		/// each getter and setter goes straight through .Value with no null check.
		/// </summary>
		private XmlString _parcelNr;
		private XmlString _countyCd;
		private XmlString _districtCd;
		private XmlString _municipalityCd;
		private XmlString _communityCd;
		private XmlDouble _parcelArea;
		private PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries.OwnershipDic _ownershipCd;

		/// <summary>
		/// Type = typeof(String) tells XmlSerializer to write and read this Object property as a
		/// string element.
		/// </summary>
		[XmlElement(ElementName = "ParcelNr", Type = typeof(String))]
		public Object ParcelNr
		{
			get { return this._parcelNr.Value; }
			set { this._parcelNr.Value = value; }
		}

		[XmlElement(ElementName = "CountyCd", Type = typeof(String))]
		public Object CountyCd
		{
			get { return this._countyCd.Value; }
			set { this._countyCd.Value = value; }
		}

		[XmlElement(ElementName = "DistrictCd", Type = typeof(String))]
		public Object DistrictCd
		{
			get { return this._districtCd.Value; }
			set { this._districtCd.Value = value; }
		}

		[XmlElement(ElementName = "MunicipalityCd", Type = typeof(String))]
		public Object MunicipalityCd
		{
			get { return this._municipalityCd.Value; }
			set { this._municipalityCd.Value = value; }
		}

		[XmlElement(ElementName = "CommunityCd", Type = typeof(String))]
		public Object CommunityCd
		{
			get { return this._communityCd.Value; }
			set { this._communityCd.Value = value; }
		}

		/// <summary>
		/// The element is named OwnershipDic and is backed by the _ownershipCd dictionary field,
		/// not by a plain string.
		/// </summary>
		[XmlElement(ElementName = "OwnershipDic", Type = typeof(String))]
		public Object OwnershipDic
		{
			get { return this._ownershipCd.Value; }
			set { this._ownershipCd.Value = value; }
		}

		/// <summary>
		/// Declared to the serializer as a string even though the backing field is an XmlDouble.
		/// The text that goes in and out is whatever that wrapper's Value accepts and returns.
		/// </summary>
		[XmlElement(ElementName = "ParcelArea", Type = typeof(String))]
		public Object ParcelArea
		{
			get { return this._parcelArea.Value; }
			set { this._parcelArea.Value = value; }
		}

		private ParcelsLandUse _parcelsLandUse;
		[XmlElement(ElementName = "ParcelsLandUse")]
		public ParcelsLandUse ParcelsLandUse
		{
			get { return this._parcelsLandUse; }
			set { this._parcelsLandUse = value; }
		}

		private ArodLandUse _arodLandUse;
		[XmlElement(ElementName = "ArodLandUse")]
		public ArodLandUse ArodLandUse
		{
			get { return this._arodLandUse; }
			set { this._arodLandUse = value; }
		}

		/// <summary>
		/// Every wrapper is built with false, and both nested land-use objects are created up
		/// front, so a new parcel has no null members.
		/// </summary>
		public SubareaParcel()
		{
			this._parcelNr = new XmlString(false);
			this._countyCd = new XmlString(false);
			this._districtCd = new XmlString(false);
			this._municipalityCd = new XmlString(false);
			this._communityCd = new XmlString(false);
			this._parcelArea = new XmlDouble(false);
			this._ownershipCd = new PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries.OwnershipDic(false);
			this._parcelsLandUse = new ParcelsLandUse();
			this._arodLandUse = new ArodLandUse();
		}

		/// <summary>
		/// Only the two nested land-use objects are disposed and nulled; the scalar wrappers are
		/// left as they are. Each reference is checked first, so a repeated call skips them.
		/// </summary>
		public void Dispose()
		{
			if (this._parcelsLandUse != null)
			{ 
				this._parcelsLandUse.Dispose();
				this._parcelsLandUse = null;
			}
			if (this._arodLandUse != null)
			{ 
				this._arodLandUse.Dispose();
				this._arodLandUse = null;
			}
		}
	}

	#endregion

	#endregion

	#endregion
}
