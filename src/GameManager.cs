/*
 * Runs a ritual once every altar holds an item. It gathers the item name for each altar type and
 * updates each kami's mood and boost. Then it either shows the game-over screen with a score, or
 * clears the items and advances the round. ReceiveDrop calls it after each accepted drop.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    [SerializeField]
    private GameObject gameOverScreen;
    [SerializeField]
    private Text roundCounter;
    [SerializeField]
    private AudioClip[] useClips;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private static GameManager GetInstance()
    {
        return FindObjectOfType<GameManager>();
    }

    public static void ReceivedItemToAltar()
    {
        string blessDrop = string.Empty;
        string sacrificeDrop = string.Empty;
        string usedItem = string.Empty;

        ReceiveDrop[] allReceivers = FindObjectsOfType<ReceiveDrop>();
        foreach (ReceiveDrop dropReceiver in allReceivers)
        {
            // Any empty altar ends the call. When several altars share a type, the last one
            // scanned supplies the name.
            if (null == dropReceiver.receivedObject)
            {
                return;
            }
            if (ReceiveDrop.altarTypes.Bless == dropReceiver.altartype)
            {
                blessDrop = dropReceiver.receivedObject.itemName;
            } else if (ReceiveDrop.altarTypes.Sacrifice == dropReceiver.altartype)
            {
                sacrificeDrop = dropReceiver.receivedObject.itemName;
            } else if (ReceiveDrop.altarTypes.Use == dropReceiver.altartype)
            {
                usedItem = dropReceiver.receivedObject.itemName;
            }
        }
        Debug.Log("Altars filled - let the rituals begin");

        KamiScript[] kamiScripts = FindObjectsOfType<KamiScript>();
        bool gameOver = false;
        foreach (KamiScript kamiScript in kamiScripts)
        {
            // The mood change uses the boost from the previous round's used item, because the new
            // boost is stored only afterwards.
            kamiScript.ReevaluateKamiMood(blessDrop, sacrificeDrop);
            kamiScript.EvaluateUseBoost(usedItem);

            if (kamiScript.isAngry()) {
                gameOver = true;
            }
        }

        if (gameOver) {
            Debug.Log("Game over!");

            // The score is 600, plus every kami's mood, plus 50 per completed round: moods summing
            // to -95 in round 4 give 600 - 95 + 150 = 655.
            int score = 600;
            foreach (KamiScript kamiScript in FindObjectsOfType<KamiScript>()) {
                score += kamiScript.getMood();
            }
            score += (GetInstance().round - 1) * 50;

            GetInstance().gameOverScreen.SetActive(true);
            GetInstance().gameOverScreen.transform.FindChild("GameOverPoints/GameOverPointsValue").GetComponent<Text>().text = score.ToString();
            GetInstance().gameOverScreen.GetComponent<AudioSource>().Play();

        } else {
            // This destroys the items resting on altars too. Unity then reports those altar
            // references as null, so the altars are empty for the next round.
            FindObjectOfType<ItemGenerator>().resetItems();
            GetInstance().round++;
            GetInstance().roundCounter.text = GetInstance().round.ToString();
            Debug.Log(GetInstance().useClips.Length);
            GetInstance().GetComponent<AudioSource>().PlayOneShot(GetInstance().useClips[UnityEngine.Random.Range(0, GetInstance().useClips.Length - 2)]);
        }
    }

    public int round = 1;
}
