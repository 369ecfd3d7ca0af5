/*
 * Fills the item panel with itemCount copies of the template, each given a distinct random name
 * from GameData. Each item shows its sprite from Resources/Items, or its name on green when no
 * sprite exists. resetItems destroys the items and repeats this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemGenerator : MonoBehaviour {

    [SerializeField]
    private GameObject itemTemplate;
    [SerializeField]
    private GameObject itemPanel;

    public int itemCount = 5;

	// Use this for initialization
	void Start () {
        List<string> createdItems = new List<string>();
		for(int i = 0; i < this.itemCount; i++) {
            GameObject item = Instantiate(itemTemplate);
            item.transform.SetParent(itemPanel.transform);
            item.transform.localScale = new Vector3(1, 1, 0);

            string itemName;
            // Retries until an unused name comes up, so the item list needs at least itemCount
            // distinct names.
            do {
                itemName = getRandomItem();
            } while(createdItems.Contains(itemName));
            createdItems.Add(itemName);

            item.GetComponent<Draggable>().itemName = itemName;
            
            item.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Items/" + itemName);
            if (null == item.transform.GetComponent<Image>().sprite) {
                item.transform.GetComponentInChildren<Text>().text = itemName;
                item.GetComponent<Image>().color = Color.green;
            } else {
                item.transform.GetComponentInChildren<Text>().text = string.Empty;
            }
        }
	}

    private string getRandomItem() {
        List<string> items = GameData.getItems();
        // Random.value can be exactly 1, which gives items.Count: with 10 items, 1.0 gives 10,
        // which is lowered to 9.
        int random = (int)(Random.value * items.Count);
        if (random >= items.Count) {
            random -= 1;
        }
        return items[random];
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void resetItems() {
        int childCount = itemPanel.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            // Each destroy shifts the next child to index 0, so the count is read once, before the
            // loop.
            DestroyImmediate(itemPanel.transform.GetChild(0).gameObject);
        }
        this.Start();
    }
}
