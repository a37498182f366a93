using System;
using UnityEngine;

public class GamePushNotification : MonoBehaviour
{

    

    private const string msgEnergy = "⚡⚡ Energy is refilled！Start to fight! ⚡⚡";
    private const string msg24H1 = "⚡⚡Come back warriors! There are many mysterious things need you to explore!";
    private const string msg2d = "Mysterious events open frequently, enter marble temple to explore the truth! ";
    private const string msg5d = "😟😟😟Master, you haven't opened me for five days, I am so lonely, play with me~";
    private const string msg7d = "😭😭You haven't opened me for a long time, it's better to uninstall me instead of leaving me alone. 😔😔";
    private const string msgFriday = "Your lucky Friday! Play the game to try your luck! /Play the game to try your luck on Friday!⭐⭐⭐";

    Color color = new Color32(0xff, 0x44, 0x44, 0xff);
    
    string title = string.Empty;

    void Awake()
    {
        RemoveNotifications();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            AddNotifications();
        }
        else
        {
            RemoveNotifications();
        }
    }

    void AddNotifications()
    {
        DateTime d1 = DateTime.Today.AddDays(1);
        DateTime time1 = d1.AddHours(19);//明天大约这个时间发
        TimeSpan span1 = time1.Subtract(DateTime.Now);
        //推送
        LocalNotification.SendNotification(2, span1, msg24H1, title, color, true, true, true, "", null, "default", new LocalNotification.Action[] { new LocalNotification.Action("24h", "title", this) });
        PushLog(time1, span1, msg24H1);


        DateTime d2 = DateTime.Today.AddDays(2);
        DateTime time2 = d2.AddHours(19);//后天大约这个时间发
        TimeSpan span2 = time2.Subtract(DateTime.Now);
        //推送
        LocalNotification.SendNotification(3, span2, msg2d, title, color, true, true, true, "", null, "default", new LocalNotification.Action[] { new LocalNotification.Action("d2", "title", this) });
        PushLog(time2, span2, msg2d);


        DateTime d3 = DateTime.Today.AddDays(5);
        DateTime time3 = d3.AddHours(19);//第5天大约这个时间发
        TimeSpan span3 = time3.Subtract(DateTime.Now);
        //推送
        LocalNotification.SendNotification(4, span3, msg5d, title, color, true, true, true, "", null, "default", new LocalNotification.Action[] { new LocalNotification.Action("d5", "title", this) });
        PushLog(time3, span3, msg5d);


        DateTime d4 = DateTime.Today.AddDays(7);
        DateTime time4 = d4.AddHours(19);//第7天大约这个时间发
        TimeSpan span4 = time4.Subtract(DateTime.Now);
        //推送
        LocalNotification.SendNotification(5, span4, msg7d, title, color, true, true, true, "", null, "default", new LocalNotification.Action[] { new LocalNotification.Action("d7", "title", this) });
        PushLog(time4, span4, msg7d);


        DateTime d5 = DayOfNextWeekAndHour(5, 19);//星期五大约这个时间发
        if (d5.DayOfYear != time4.DayOfYear && d5.DayOfYear != time2.DayOfYear && d5.DayOfYear != time3.DayOfYear && d5.DayOfYear != time1.DayOfYear)
        {
            TimeSpan span5 = d5.Subtract(DateTime.Now);
            //推送
            LocalNotification.SendNotification(6, span5, msgFriday, title, color, true, true, true, "", null, "default", new LocalNotification.Action[] { new LocalNotification.Action("Friday", "title", this) });
            PushLog(d5, span5, msgFriday);
        }


    }

    public void PushLog(DateTime dt, TimeSpan ts, string msg)
    {
        Debug.Log("推送:日期:" + dt.ToString() + ":剩余时间:" + ts.ToString() + ":内容:" + msg);
    }

    void RemoveNotifications()
    {
        LocalNotification.CancelNotification(1);
        LocalNotification.CancelNotification(2);
        LocalNotification.CancelNotification(3);
        LocalNotification.CancelNotification(4);
        LocalNotification.CancelNotification(5);
        LocalNotification.CancelNotification(6);

        LocalNotification.ClearNotifications();
    }

    public DateTime DayOfNextWeekAndHour(int dayofweek, int h)
    {
        DateTime d1 = DateTime.Today;
        DateTime nowday =
        d1.AddDays(
            1 - Convert.ToInt32(d1.DayOfWeek.ToString("d"))//星期某(数字)
            );
        DateTime showday = nowday.AddDays(dayofweek - 1);
        showday = showday.AddHours(h);//小时
        if (DateTime.Now < showday)
        {
            return showday;
        }
        else
        {
            DateTime d2 = d1.AddDays(
            1 - Convert.ToInt32(d1.DayOfWeek.ToString("d")) + 7//星期某(数字)
            );
            return d2.AddDays(dayofweek - 1).AddHours(h);
        }
    }

    public void OnAction(string identifier)
    {
#if UNITY_IPHONE
        // reset the badge number
        iOSTools.setApplicationIconBadgeNumber(0);
#endif
    }

    public void StatisticsNotification(string identifier)
    {
    }
}
