using System;
using System.Collections;

namespace OverLibWrapper.Collections
{
	/// <summary>
	/// Base of the typed collections; derived classes reach the items through InnerList and List.
	/// </summary>
	public abstract class CollectionWithEvents : CollectionBase
	{
	}
}
