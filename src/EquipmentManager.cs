using System.Collections.Generic;

/// <summary>
/// The player's equipment, keyed by equipment uid.
/// </summary>
public class EquipmentManager
{
	private Dictionary<uint, Equipment> _equipmentList = new Dictionary<uint, Equipment>();

	public EquipmentManager()
	{
	}

	/// <summary>
	/// A uid already held is replaced by the new record.
	/// </summary>
	public void AddEquipment(Equipment equipment)
	{
		_equipmentList[equipment.UID] = equipment;
	}

	public void RemoveEquipment(uint UID)
	{
		_equipmentList.Remove(UID);
	}

	/// <summary>
	/// Null when the uid is not held.
	/// </summary>
	public Equipment GetEquipment(uint UID)
	{
		if (!_equipmentList.ContainsKey(UID))
		{
			return null;
		}
		return _equipmentList[UID];
	}

	/// <summary>
	/// A new list in uid order; changing it leaves the held equipment as it is.
	/// </summary>
	public List<Equipment> GetEquipmentList()
	{
		List<Equipment> list = new List<Equipment>(_equipmentList.Values);
		list.Sort(delegate(Equipment x, Equipment y)
		{
			return x.UID.CompareTo(y.UID);
		});
		return list;
	}

	public void ClearAllEquipment()
	{
		_equipmentList.Clear();
	}
}
