/*
 * Event carrying a number of seconds under its tag; the constructor leaves isConsume false.
 */
using UnityEngine;
public class OnLineTimeChangeEvent : UGameEvent
{
    public const string ON_LINE_TIME_CHAGE_EVENT_TAG = "OnLineTimeChangeEvent";
    public bool isConsume;
    public int seconds;
    public OnLineTimeChangeEvent(int seconds):base(ON_LINE_TIME_CHAGE_EVENT_TAG)
    {
        this.seconds = seconds;
    }
}
