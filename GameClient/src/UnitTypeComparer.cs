/*
 * Equality comparer for UnitBase.UnitType that compares values directly and hashes by the enum's
 * int value, shared through Instance.
 */
using System.Collections.Generic;

public class UnitTypeComparer : IEqualityComparer<UnitBase.UnitType> {

	public static readonly UnitTypeComparer Instance = new UnitTypeComparer();

	public bool Equals(UnitBase.UnitType x, UnitBase.UnitType y)
	{
		return (x == y);
	}

	public int GetHashCode(UnitBase.UnitType obj)
	{
		return (int)obj;
	}
}
