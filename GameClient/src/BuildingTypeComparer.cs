/*
 * An equality comparer for building types with one shared instance: types are equal when their
 * values match, and each hashes to its enum number.
 */
using System.Collections.Generic;

public class BuildingTypeComparer : IEqualityComparer<Base.BuildingType> {

	public static readonly BuildingTypeComparer Instance = new BuildingTypeComparer();

	public bool Equals(Base.BuildingType x, Base.BuildingType y)
	{
		return (x == y);
	}

	public int GetHashCode(Base.BuildingType obj)
	{
		return (int)obj;
	}
}
