/*
 * An altar that holds at most one Draggable. Accepting a drop notifies GameManager at once, which
 * may run a whole round before receiveDrop returns.
 */
using UnityEngine;

public class ReceiveDrop : MonoBehaviour {

	public enum altarTypes {
		Bless,
		Sacrifice,
		Use
	};

	public altarTypes altartype;
	public Draggable receivedObject;

	public bool canReceiveDrop = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void removeDrop(Draggable item)
	{
		if (receivedObject != null)
		{
			// The altar is cleared only when it holds this exact item, so callers may pass any
			// item to every altar.
			if (item == receivedObject) {
				receivedObject = null;
			}
		}
	}

	public bool receiveDrop(Draggable item)
	{
		if (null == receivedObject)
		{
			Debug.Log(this.name + " received drop from " + item.itemName);
			receivedObject = item;

			GameManager.ReceivedItemToAltar();

			return true;
		}
		return false;
	}

	public Draggable getCurrentItem()
	{
		return receivedObject;
	}
}
