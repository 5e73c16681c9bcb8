/*
 * Once Board reports the puzzle solved, shows the puzzle date split from the eight-digit seed with
 * CLEAR!, or CLEAR? after three or more misses, and plays the clear-text animation. clearanim
 * limits this to a single time.
 */
using UnityEngine;
using TMPro;

public class ClearTextDirector : MonoBehaviour
{
	private Animator clearTextAnim;
	private GameObject clearText;
	private bool clearanim;
    // Start is called before the first frame update
    void Start()
    {
        clearText = GameObject.Find("ClearText");
		clearText.GetComponent<TextMeshProUGUI>().text = "";
		clearTextAnim = GetComponent<Animator>();
            
    }

    void Update()
    {
        
		if(Board.isClear && !clearanim){
			string seedDate = Board.seed.ToString();
			string year = seedDate.Substring(0, 4);
			string month = seedDate.Substring(4, 2);
			string day = seedDate.Substring(6, 2);
			string message = "CLEAR!";
			if(Board.missCount >= 3){message = "CLEAR?";}
			clearText.GetComponent<TextMeshProUGUI>().text = $"<{year}/{month}/{day} {message}>";
			clearTextAnim.Play("ClearText_Animation");
			clearanim = true;            
		}
    }
}
