using UnityEngine;

/// <summary>
/// The UI atlases the menus swap at run time. normalAtlases, greyScales and highlightedAtlases are
/// parallel: the grey-scaled and the highlighted copy of normalAtlases[i] are at index i.
/// </summary>
public class AtlasHandler : MonoBehaviour
{
	public UIAtlas Atlas_Banners;
	public UIAtlas Atlas_Card;
	public UIAtlas Atlas_Edges;
	public UIAtlas Atlas_Unit;
	public UIAtlas[] normalAtlases = new UIAtlas[0];
	public UIAtlas[] greyScales = new UIAtlas[0];
	public UIAtlas[] highlightedAtlases = new UIAtlas[0];

	/// <summary>
	/// An atlas without a grey copy (or already grey) is returned as it is.
	/// </summary>
	public UIAtlas GetGreyScaledAtlasWithNormal(UIAtlas normal)
	{
		return GetCopy(normal, greyScales);
	}

	public UIAtlas GetHiglightedAtlas(UIAtlas normal)
	{
		return GetCopy(normal, highlightedAtlases);
	}

	private UIAtlas GetCopy(UIAtlas normal, UIAtlas[] copies)
	{
		int index = System.Array.IndexOf(normalAtlases, normal);
		return index >= 0 && index < copies.Length ? copies[index] : normal;
	}
}
