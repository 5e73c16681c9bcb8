using UnityEngine;
using TMPro;

public class LifeTextDirector : MonoBehaviour
{
	GameObject LifeText; 
	private int life;
    // Start is called before the first frame update
    void Start()
    {
        LifeText= GameObject.Find("LifeText");
		LifeText.GetComponent<TextMeshProUGUI>().text = "";
    }

    // Update is called once per frame
    void Update()
    {
        // Three lives. The shown value stops at 0 and turns red, and it stays frozen once the
        // puzzle is solved.
        if(!Board.isClear){
			life = 3 - Board.missCount;
        	if(life <= 0){
				life = 0;
				LifeText.GetComponent<TextMeshProUGUI>().color = new Color(0.75f, 0.25f, 0.25f, 1f);
			}
			LifeText.GetComponent<TextMeshProUGUI>().text = "Life / " + life.ToString();
		}
    }
    
    
}
