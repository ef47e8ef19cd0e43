/*
 * On Awake, collects every child component of the item type, inactive ones included, and activates
 * each through an overridable hook.
 */
using UnityEngine;

public class IndexerBase<ItemType> : MonoBehaviour where ItemType : MonoBehaviour {
	
	protected	ItemType[]	_items;

	public virtual void Awake() {
		_items = GetComponentsInChildren<ItemType>(true);
		foreach (ItemType item in _items) {
			ActivateItem(item);
		}
	}

	protected virtual void ActivateItem(ItemType item) {
		item.gameObject.SetActive(true);
	}

}
