/*
 * At Start, creates kamiCount copies of the kami template under the kami panel, each with x and y
 * scale 1 and z scale 0.
 */
using UnityEngine;

public class KamiGenerator : MonoBehaviour {

    [SerializeField]
    private GameObject kamiTemplate;
    [SerializeField]
    private GameObject kamiPanel;

    public int kamiCount = 6;

	// Use this for initialization
	void Start () {
        
        for(int i = 0; i < kamiCount; i++) {
            GameObject kami = Instantiate(kamiTemplate);
            kami.transform.SetParent(kamiPanel.transform);
            kami.transform.localScale = new Vector3(1, 1, 0);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
