/*
 * Lets the player drag an item with the left mouse button and drop it on the nearest altar in
 * range. Update allows one drag at a time: a press near the item starts it, the item follows the
 * cursor, and on release it either lands on an altar, swapping out any item already there, or
 * returns to where the drag began.
 */
using UnityEngine;

public class Draggable : MonoBehaviour {

	protected bool isDragging = false;
	private Vector3 startPosition;
	public float distanceTreshold = 25f;
	public float dropAreaDistance = 50f;
	public string itemName = "Asia";

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton(0))
		{
			if (!isAlreadyDragging())
			{
				if (isDragging)
				{
					transform.position = Input.mousePosition;
				}
				else
				{
                    // Start dragging only if a player taps it
					if (Vector3.Distance(transform.position, Input.mousePosition) < distanceTreshold)
					{
						isDragging = true;
						startPosition = transform.position;
						transform.position = Input.mousePosition;
						// Clearing this item from every altar frees the one it left, so a swapped
						// item or a failed drop can refill it.
						removeFromSlots(GetComponent<Draggable>());
					}
				}
			}
		}
		else
		{
			if (isDragging)
			{
				// Stop Dragging if we let go
				isDragging = false;
				bool succesfullDrop = false;

                // Check if we are close to altars
                // Find the closest one
				ReceiveDrop target = getClosestReceiver(transform.position);
				if (target != null && Vector3.Distance(transform.position, target.gameObject.transform.position) < dropAreaDistance) 
				{
					Draggable receivedItem = target.getCurrentItem();
                    // Altar has an item -> are we bouncing it back to inventory or switching position
					if (null != receivedItem) 
					{
						// The occupant is removed first because an altar accepts a drop only while
						// empty. It goes to this item's start spot, so if that spot was an altar,
						// the two items swap.
						target.removeDrop(receivedItem);
						receivedItem.transform.position = startPosition;
						bool movedBack = makeDrop(receivedItem.transform.position, receivedItem.GetComponent<Draggable>());
						Debug.Log(movedBack);
					}
					succesfullDrop = target.receiveDrop(GetComponent<Draggable>());
				}

				// receiveDrop may run a full round whose item reset destroys this object. Unity
				// then treats the object as null, so nothing more may touch it.
				if (null == this) 
				{
					return;
				}

				if (succesfullDrop)
				{
					transform.position = target.gameObject.transform.position;
				}
				else
				{
					transform.position = startPosition;
					makeDrop(transform.position, GetComponent<Draggable>());
				}
			}
		}
	}

	/// <summary>
	/// True only when another item is mid-drag; an item that is already dragging returns false so
	/// it keeps following the cursor.
	/// </summary>
	private bool isAlreadyDragging()
	{
		if (isDragging)
		{
			return false;
		}

		Draggable[] allDraggables = FindObjectsOfType<Draggable>();
		foreach(Draggable draggable in allDraggables)
		{
			if (draggable.isDragging)
			{
				return true;
			}
		}

		return false;
	}

    // Force items to be handled by altars
    private bool makeDrop(Vector3 position, Draggable draggable)
	{
		bool succesfullDrop = false;
		ReceiveDrop target = getClosestReceiver(position);
		if (target != null && Vector3.Distance(position, target.gameObject.transform.position) < dropAreaDistance) 
		{
			succesfullDrop = target.receiveDrop(draggable);
		}
		return succesfullDrop;
	}

	private void removeFromSlots(Draggable item)
	{
		ReceiveDrop[] allDropReceivers = FindObjectsOfType<ReceiveDrop>();
		foreach(ReceiveDrop receiver in allDropReceivers)
		{
			receiver.removeDrop(item);
		}
	}

	/// <summary>
	/// The strict less-than keeps the first altar found when two are equally close; null means
	/// there are no altars.
	/// </summary>
	private ReceiveDrop getClosestReceiver(Vector3 position)
	{
		float distance = Mathf.Infinity;
		ReceiveDrop closestReceiver = null;
		ReceiveDrop[] allDropReceivers = FindObjectsOfType<ReceiveDrop>();
		foreach(ReceiveDrop receiver in allDropReceivers)
		{
			float currentDistance = Vector3.Distance(position, receiver.gameObject.transform.position);
			if (currentDistance < distance)
			{
				distance = currentDistance;
				closestReceiver = receiver;
			}
		}
		return closestReceiver;
	}
}
