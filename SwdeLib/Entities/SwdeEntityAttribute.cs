/*
 * Describes one attribute of an entity type: the code serves as both code and name in SwdeObject,
 * plus a description and a multivalue flag.
 */
using System;
using SwdeLib;

namespace SwdeLib.Entities {

public class SwdeEntityAttribute : SwdeObject {		
	private readonly String description;
	
	private readonly Boolean multivalue;
	
	public SwdeEntityAttribute(String attributeCode, Boolean multivalue, String description)
		:base(attributeCode, attributeCode)
	{
		this.description = description;
		this.multivalue = multivalue;
	}
	
	public String getDescription() { return description; }
	
	public Boolean isMultivalue() { return multivalue; }
}
}
