using UnityEngine;

/// <summary>
/// Example script showing how to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Get the list of items in the database
		var list = InvDatabase.list[0].items;
		// Leaving early on an empty list keeps the picked index valid.
		if (list.Count == 0) return;
		// The upper bound is exclusive, so quality runs from 0 to 11.
		int qualityMax = 12;

		// Pick a random item
		int index = Random.Range(0, list.Count);
		InvBaseItem bi = list[index];

		// Create a new item for it
		InvGameItem gi = new InvGameItem(index, bi);

		// Randomize its quality and item level
		gi.quality = (InvGameItem.Quality)Random.Range(0, qualityMax);
		gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Equip this item
		equipment.Equip(gi);
	}
}
