/*
 * Holds one kami with randomly chosen hair, eyes and mouth. Its mood moves with each round's
 * blessed and sacrificed items and is drawn as a happy bar above or an angry bar below.
 * GameManager calls ReevaluateKamiMood, then EvaluateUseBoost, each round, and ends the game once
 * isAngry is true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KamiScript : MonoBehaviour {

    [SerializeField]
    private Image hair;
    [SerializeField]
    private Image eyes;
    [SerializeField]
    private Image chin;
    [SerializeField]
    private Image happy;
    [SerializeField]
    private Image angry;

    // Name of like selected
    private string hairLike;
    private string eyesLike;
    private string mouthLike;

    [SerializeField]
    private int kamiMood = 0;

    [SerializeField]
    private int moodBoost = 1;

	// Use this for initialization
	void Start () {

        // The chosen names are GameData's lowercased feature keys, and they double as sprite paths
        // under Resources.
        hairLike = RandomSelectKamiPart(GameData.getHairs());
        hair.sprite = Resources.Load<Sprite>(hairLike);

        eyesLike = RandomSelectKamiPart(GameData.getEyes());
        eyes.sprite = Resources.Load<Sprite>(eyesLike);

        mouthLike = RandomSelectKamiPart(GameData.getMouths());
        chin.sprite = Resources.Load<Sprite>(mouthLike);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ReevaluateKamiMood(string itemBlessed, string itemSacrificed) {
        
        // Calculate the mood change
        kamiMood += GameData.HowMuchGodLikesItem(hairLike, eyesLike, mouthLike, itemBlessed) * moodBoost;


        kamiMood -= GameData.HowMuchGodLikesItem(hairLike, eyesLike, mouthLike, itemSacrificed) * moodBoost;
        
        // Clamp mood change
        if (kamiMood > 100) {
            kamiMood = 100;
        }
        if (kamiMood < -100) {
            kamiMood = -100;
        }

        // Bars grow 1.5 units per mood point and are shifted by half their height: mood 40 gives a
        // happy bar 60 tall centred at y 30, and mood 0 hides both bars.
        if (kamiMood > 0) {
            happy.rectTransform.sizeDelta = new Vector2(100, kamiMood * 1.5f);
            happy.rectTransform.localPosition = new Vector3(0, kamiMood * 1.5f / 2f, 0);
            angry.rectTransform.sizeDelta = new Vector2(100, 0);
            angry.rectTransform.localPosition = new Vector3(0, 0);
        } else {
            happy.rectTransform.sizeDelta = new Vector2(100, 0);
            happy.rectTransform.localPosition = new Vector3(0, 0);
            angry.rectTransform.sizeDelta = new Vector2(100, -kamiMood * 1.5f);
            angry.rectTransform.localPosition = new Vector3(0, kamiMood * 1.5f / 2f);         
        }
    }

    public void EvaluateUseBoost(string itemUsed) {
        moodBoost = GameData.GetMoodBoost(hairLike, eyesLike, mouthLike, itemUsed);
    }

    /// <summary>
    /// True only once the mood reaches the clamp floor of -100.
    /// </summary>
    public bool isAngry() {
        return kamiMood <= -100;
    }

    public int getMood() {
        return kamiMood;
    }

    private string RandomSelectKamiPart(List<string> names) {
        int random = (int)(Random.value * names.Count);
        if (random >= names.Count)
        {
            random -= 1;
        }
        Debug.Log(random + " " + names.Count);
        return names[random];
    }
}
