/*
 * Equips each listed item ID once at startup: IDs are looked up in InvDatabase, given a random
 * quality and an item level within the item's range, and equipped on this object's InvEquipment,
 * which is added if missing.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to programmatically equip items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int qualityMax = 12;

			// Equip all items
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem item = InvDatabase.FindByID(itemID);

				if (item != null)
				{
					InvGameItem gi = new InvGameItem(itemID, item);
					gi.quality = (InvGameItem.Quality)Random.Range(0, qualityMax);
					gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					eq.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// Reached even with no IDs, so the component always removes itself after its single Start.
		Destroy(this);
	}
}
