using System;
using System.Collections.Generic
;

namespace SwdeLib.Entities {

/// <summary>
/// Dostępne typy relacji wyrażone za pomocą odpowiednich kodów.
/// </summary>
public sealed class SwdeEntityType : SwdeObject {
	////////////////////////////////////////////////////////////////////////
	//
	// Static fields and methods
	//
	////////////////////////////////////////////////////////////////////////	
	
	public static readonly SwdeEntityType RC =
		new SwdeEntityType("RC", "złożony");
	
	public static readonly SwdeEntityType RD =
		new SwdeEntityType("RD", "opisowy");
	
	public static readonly SwdeEntityType RL =
		new SwdeEntityType("RL", "liniowy");
	
	//Wysokości punktów cyfrowego modelu terenu. Uproszczona postać geodezyjnej ewidencji sieci uzbrojenia terenu.
	public static readonly SwdeEntityType RM =
		new SwdeEntityType("RM", "cyfrowy model terenu");
	
	public static readonly SwdeEntityType RO =
		new SwdeEntityType("RO", "obszarowy");
	
	public static readonly SwdeEntityType RP =
		new SwdeEntityType("RP", "punktowy");
	
	public static readonly SwdeEntityType RR =
		new SwdeEntityType("RR", "rastrowy");

	////////////////////////////////////////////////////////////////////////
	//
	// Private fields and methods
	//
	////////////////////////////////////////////////////////////////////////
	
    private static Dictionary<String, SwdeEntityType> allEntityTypes = null;

	/// <summary>
	/// Private constructor.
	/// </summary>
	/// <param name="code">Typ relacji.</param>
	/// <param name="name">Opis typu relacji.</param>
	private SwdeEntityType(String code, String name)
		: base(code, name)
	{
	}
	
	/// <summary>
	/// Metoda pozwala na przekształcenie kodu tekstowego na odpowiadający mu
	/// typ relacji.
	/// </summary>
	/// <param name="code">Kod typu relacji do sprawdzenia.</param>
	/// <returns>Odpowiedni dla danego kodu typ relacji.</returns>
	public static SwdeEntityType parse(String code)
	{
        // The table is built on the first call from the seven static instances, which are already
        // initialised by then. A new type needs both a static field and an Add line here.
        if (allEntityTypes == null)
        {
            allEntityTypes = new Dictionary<String, SwdeEntityType>(8);
            
			allEntityTypes.Add(RC.getCode(), RC);
			allEntityTypes.Add(RD.getCode(), RD);
			allEntityTypes.Add(RL.getCode(), RL);
			allEntityTypes.Add(RM.getCode(), RM);
			allEntityTypes.Add(RO.getCode(), RO);
			allEntityTypes.Add(RP.getCode(), RP);
			allEntityTypes.Add(RR.getCode(), RR);
        }

		// Matching is exact and case-sensitive. A null code throws ArgumentNullException from
		// ContainsKey, and an unknown code throws ArgumentException.
		if (allEntityTypes.ContainsKey(code))
		{
			return allEntityTypes[code];
		}
		
		throw new ArgumentException(
			String.Format("Nieobsługiwany kod typu encji: '{0}'!", code));
	}
}
}
