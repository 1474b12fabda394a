/*
 * Keeps an in-game 12-hour clock and rings the school bell at set morning minutes. The clockTick
 * coroutine is started in Start. It adds one minute every realtimeSecondsToIngameMinutes seconds,
 * rolls the hour, flips PM at 12:00 and writes both labels. Update reads the same fields each
 * frame to ring the bell at 7:00 and 8:29 AM, to set beforeClass for the 7 AM hour and to set
 * classTime for the 8 AM hour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ClockScript : MonoBehaviour
{
    public int realtimeSecondsToIngameMinutes = 10;

    public int currentHour = 6;
    public int currentMinute;

    public bool PM;

    /// <summary>
    /// Inside this class the name Time means this label, not UnityEngine.Time.
    /// </summary>
    public TextMeshProUGUI Time;
    public TextMeshProUGUI AMorPM;

    public AudioSource SchoolBell;
    public bool beforeClass;
    public bool Schoolbell;
    public bool classTime;

    // The minute whose bell has rung, so that a bell rings once and not on every frame of it.
    int lastBellMinute = -1;

    void Start()
    {
        StartCoroutine(clockTick());
    }

    private void Update()
    {
        // A request raised on one frame plays on the next, and saving its minute stops the checks
        // below from raising it again within that minute.
        if (Schoolbell == true)
        {
            Schoolbell = false;
            lastBellMinute = currentMinute;
            SchoolBell.Play();
        }

        if (PM == false && currentHour == 7 && currentMinute == 0 && lastBellMinute != currentMinute)
        {
            Schoolbell = true;
        }
       
        if(PM == false && currentHour == 8 && currentMinute == 29 && lastBellMinute != currentMinute)
        {
            Schoolbell = true;
        }

        if (PM == false && currentHour == 7)
        {
            beforeClass = true;
            classTime = false;
        }

        if (PM == false && currentHour == 8)
        {
            beforeClass = false;
            classTime = true;
        } 

    }

    IEnumerator clockTick()
    {
        while (true)
        {
            yield return new WaitForSeconds(realtimeSecondsToIngameMinutes);
            currentMinute++;

            if (currentMinute == 60)
            {
                currentMinute = 0;
                currentHour++;
            }

            // Noon turns AM to PM and midnight PM to AM.
            if (currentHour == 12 && currentMinute == 0)
            {
                PM = !PM;
            }
            
            // 12:59 plus one minute gives hour 13, which is shown as 1:00.
            if (currentHour > 12)
            {
                currentHour = 1;
            }

            if(PM == true)
            {
                AMorPM.text = "PM";
            }

            else
            {
                AMorPM.text = "AM";
            }

            Time.text = currentHour + (currentMinute < 10 ? ":0" : ":") + currentMinute;
        }
    }
}
