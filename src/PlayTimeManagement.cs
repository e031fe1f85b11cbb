/*
 * Adds frame time to a running play time, saves and loads it through SaveData, and formats play
 * time as two-or-more-digit hour and minute strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayTimeManagement : MonoBehaviour
{
	float playTime;
	int hour, minute;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// Time.deltaTime is scaled time, so pausing through timeScale also stops the count.
		playTime += Time.deltaTime;
    }


	public void PlayTimeSave()
	{
		SaveData.SetFloat("playTime", playTime);
	}
	
	public void playTimeLoad()
	{
		playTime = SaveData.GetFloat("playTime", 0f);
	}

	public string[] playTimeTextReturn()
	{
		// Minutes are rounded up, so 3725 seconds is 63 minutes, giving "01" and "03", and 0
		// seconds gives "00" and "00".
		minute = Mathf.CeilToInt(playTime / 60);
		hour = 0;
		while (minute >= 60){minute -= 60;++hour;}
		string textMinute = minute.ToString();
		if(textMinute.Length == 1) { textMinute = "0" + textMinute; }
		string textHour = hour.ToString();
		if(textHour.Length == 1) { textHour = "0" + textHour; }

		string[] returnTime = {textHour, textMinute};
		return returnTime;
	}

	/// <summary>
	/// This uses the same formatting as playTimeTextReturn for any given time, such as a stored
	/// save time, and also overwrites the shared hour and minute fields.
	/// </summary>
	public string[] BeforeSaveTimeText(float time)
	{
		minute = Mathf.CeilToInt(time / 60);
		hour = 0;
		while (minute >= 60) { minute -= 60; ++hour; }
		string textMinute = minute.ToString();
		if (textMinute.Length == 1) { textMinute = "0" + textMinute; }
		string textHour = hour.ToString();
		if (textHour.Length == 1) { textHour = "0" + textHour; }

		string[] returnTime = { textHour, textMinute };
		return returnTime;
	}
}
