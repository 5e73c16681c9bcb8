/*
 * Builds today's date as one integer with the year in the leading digits followed by a two-digit
 * month and day. It stores the value in the static date that Board uses as its seed and displays
 * it.
 */
using System;
using UnityEngine;
using TMPro;

public class DateDirector : MonoBehaviour
{
    public static int date; 

    void Start()
    {
        DateTime today = DateTime.Today;
        date = today.Year * 10000 + today.Month * 100 + today.Day;
        string seedDate = date.ToString();
        string year = seedDate.Substring(0, 4);
        string month = seedDate.Substring(4, 2);
        string day = seedDate.Substring(6, 2);
        gameObject.GetComponent<TextMeshProUGUI>().text = $"# {year}/{month}/{day} #";
    }


}
