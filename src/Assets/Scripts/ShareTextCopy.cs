/*
 * After a clear, prompts for a middle click and then copies a share message to the system
 * clipboard. The message holds the puzzle date, the clear time read from TimeTextDirector, a
 * speed-tier marker with its percentage, and the remaining lives. Every middle click after
 * clearing copies again; iscopyed only stops the prompt text from returning.
 */
using UnityEngine;
using TMPro;

public class ShareTextCopy : MonoBehaviour
{
	GameObject shareTextCopy;
	bool iscopyed = false;
	
	void Start()
    {
        shareTextCopy = GameObject.Find("ShareTextCopy");
		shareTextCopy.GetComponent<TextMeshProUGUI>().text = "";
    }

    // Update is called once per frame
    void Update()
    {
        if(Board.isClear && !iscopyed){
			shareTextCopy.GetComponent<TextMeshProUGUI>().text = "Wheel click to copy";
		}
		if(Board.isClear && Input.GetMouseButtonDown(2)){
			shareTextCopy.GetComponent<TextMeshProUGUI>().text = "Copyed!";
			iscopyed = true;
			string seedDate = Board.seed.ToString();
			string year = seedDate.Substring(0, 4);
			string month = seedDate.Substring(4, 2);
			string day = seedDate.Substring(6, 2);
			
			float minu = TimeTextDirector.clearMinutes;
			float seco = TimeTextDirector.clearSeconds;
			// Filled answer cells per second, times 100. For example, 20 cells in 0:50 gives 40,
			// the second tier. A time of 0:00 divides by zero and gives infinity, which lands in
			// the top tier.
			float FilledPercentPerSecond = (Board.filledTileCount / (minu * 60 + seco)) * 100;
			Debug.Log("filledPercentPerSecond: " + FilledPercentPerSecond.ToString());
			string Ranking = RankCheck(FilledPercentPerSecond);
			string Life = LifeCount();
			string newline = "\r\n";
			

			GUIUtility.systemCopyBuffer = $"🔷Daily nonogram🔷" + newline + $"🔔{year}/{month}/{day}" + newline + "🕒"+ minu.ToString() + ":" + seco.ToString("00") + " / " + Ranking + ((int)FilledPercentPerSecond).ToString() + "% / " + Life + newline + newline + "https://nonogram.example/Daily_nonogram.exe";

		}
          
    }
	
	/// <summary>
	/// Tiers break at 20, 40, 60, 80 and 100, and anything above 100 gets the last marker.
	/// </summary>
	string RankCheck(float FilledPercentPerSecond){
		string Ranking;
		if(FilledPercentPerSecond<=20){
			Ranking = "🟦";
		}else if(FilledPercentPerSecond<=40){
			Ranking = "🟩";
		}else if(FilledPercentPerSecond<=60){
			Ranking = "🟨";
		}else if(FilledPercentPerSecond<=80){
			Ranking = "🟧";
		}else if(FilledPercentPerSecond<=100){
			Ranking = "🟥";
		}else{
			Ranking = "🏆";
		}
		return Ranking;
	}
	
	/// <summary>
	/// Lives are 3 minus missCount. Zero or fewer gets a single distinct marker; otherwise there is
	/// one marker per remaining life.
	/// </summary>
	string LifeCount(){
		string Life;
		if(3 - Board.missCount <= 0){
			Life = "❤\uFE0F\u200D🩹";
		}else if(3 - Board.missCount == 1){
			Life = "❤\uFE0F";
		}else if(3 - Board.missCount == 2){
			Life = "❤\uFE0F❤\uFE0F";
		}else{
			Life = "❤\uFE0F❤\uFE0F❤\uFE0F";
		}
		return Life;
	}
}
