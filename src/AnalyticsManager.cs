/*
 * Sends Unity Analytics custom events for the game, each carrying a small dictionary of data.
 * Initialize gives each install a persistent user id and sends device platform events only on the
 * first run. The other helpers build event names and values, and every send goes through the
 * dictionary overload of SendEventData.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// A missing or empty UserID preference marks a first run.
    /// </summary>
    public static void Initialize()
    {
        string uuid = PlayerPrefs.GetString("UserID", string.Empty);
        if (string.IsNullOrEmpty(uuid))
        {
            uuid = Guid.NewGuid().ToString();
            PlayerPrefs.SetString("UserID", uuid);
            PlayerPrefs.Save();

            // One dictionary is reused for the three platform events and cleared between them.
            // Each event uses the reported value itself as a key with count 1, plus a data entry.
            IDictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add(SystemInfo.operatingSystem, 1);
            dict.Add("data", SystemInfo.operatingSystem);
            SendEventData("Platform - OS", dict);

            dict.Clear();
            dict.Add(SystemInfo.deviceModel, 1);
            dict.Add("data", SystemInfo.deviceModel);
            SendEventData("Platform - Device", dict);

            dict.Clear();
            dict.Add(Screen.height + "x" + Screen.width, 1);
            dict.Add("data", Screen.height + "x" + Screen.width);
            dict.Add("Tablet", Utility.IsTablet());
            SendEventData("Platform - Size", dict);
        }

        Analytics.SetUserId(uuid);
        SendEventData("UserID", "data", uuid);
    }
    /// <summary>
    /// Groups numbers in blocks of ten in the data name: 15 gives dataName2 with No.15, and 10
    /// gives dataName1 with No.10. 0 also gives dataName1, since integer division truncates toward
    /// zero.
    /// </summary>
    public static void SendEventDataNumber(string eventName, string dataName, int dataValue)
    {
        SendEventData(eventName, dataName + ((dataValue - 1) / 10 + 1), "No." + dataValue.ToString("D2"));
    }

    public static void SendEventData(string eventName, string dataName, object dataValue)
    {
        IDictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add(dataName, dataValue);
        SendEventData(eventName, dict);
    }

    public static void SendEventData(string eventName, IDictionary<string, object> sendData)
    {
        Analytics.CustomEvent(eventName, sendData);
    }

    /// <summary>
    /// Adds a cause code only for StageFault on stages 15 and 18. The first set flag in the checked
    /// order decides the code, and 0 means none matched. Example: stage 15 with bits 0x10 and
    /// 0x200000 both set sends stage15:2, and with none of the checked bits set it sends stage15:0.
    /// </summary>
    public static void SendStageEventData(string eventName, int stageNum, long flags, string time)
    {
        string subData = string.Empty;
        if(eventName == "StageFault")
        {

            if (stageNum == 15)
            {
                int faultCause = 0;
                if ((flags & 0x10L) != 0)
                {
                    faultCause = 2;
                }
                else if ((flags & 0x200000L) != 0)
                {
                    faultCause = 1;
                }
                else if ((flags & 0x400000L) != 0)
                {
                    faultCause = 3;
                }
                else if ((flags & 0x800000L) != 0)
                {
                    faultCause = 4;
                }

                subData = ":" + faultCause;
            }
            if (stageNum == 18)
            {
                int faultCause = 0;
                if ((flags & 0x8000L) != 0)
                {
                    faultCause = 5;
                }
                else if ((flags & 0x4000L) != 0)
                {
                    faultCause = 4;
                }
                else if ((flags & 0x2000L) != 0)
                {
                    faultCause = 3;
                }
                else if ((flags & 0x1000L) != 0)
                {
                    faultCause = 2;
                }
                else if ((flags & 0x800L) != 0)
                {
                    faultCause = 1;
                }
                subData = ":" + faultCause;
            }
        }
        string data = "stage" + stageNum.ToString("D2") + subData;
        SendEventData(eventName, data, time);
    }
}
