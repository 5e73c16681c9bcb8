/*
 * Shows the whole seconds elapsed since this object's Start as minutes and zero-padded seconds, so
 * 125 s shows as 2:05. Once Board.isClear is set, the display and the static clearMinutes and
 * clearSeconds stop updating, which keeps the clear time for sharing.
 */
using UnityEngine;
using TMPro;

public class TimeTextDirector : MonoBehaviour
{
	GameObject TimeText; 
	public static int clearMinutes;
	public static int clearSeconds;
	int startTime;
    // Start is called before the first frame update
    void Start()
    {
        startTime = (int)Time.time;
        TimeText= GameObject.Find("TimeText");
		TimeText.GetComponent<TextMeshProUGUI>().text = "";
    }

    // Update is called once per frame
    void Update()
    {
        if(!Board.isClear){
			var minute = ((int)Time.time - startTime) / 60; 
			var second = ((int)Time.time - startTime) % 60; 
			TimeText.GetComponent<TextMeshProUGUI>().text = "Time / " + minute.ToString() + ":" + second.ToString("00");
			clearMinutes = minute;
			clearSeconds = second;
		}
    }
    
}
