using UnityEngine;

/// <summary>
/// Inventory slot class is able to display the contents of an equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		// Without equipment the slot shows as empty.
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the item is handed back, so nothing is swapped.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
