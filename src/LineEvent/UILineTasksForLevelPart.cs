/*
 * Task-list view of the line event. After the base window opens, it hides chests whose reward
 * level has been reached, places the bar and parrot at the current level, and starts a timer that
 * ticks once a second. Each tick formats the remaining event time and ends the event when it
 * reaches zero.
 */
using System;
using Products;
using TMPro;
using UI;
using UnityEngine;

namespace LineEvent
{
    public class UILineTasksForLevelPart : UILinePart
    {
        [SerializeField] protected TMP_Text timerTextElement;

        [SerializeField] protected UIUpdater timerUpdater;

        public override void OpenWindow()
        {
            base.OpenWindow();

            LineEventPart part = (LineEventPart)m_LineEventItem.GetActivePart();
            
            if (!part)
            {
                return;
            }
            
            if (!part.IsAvailable)
            {
                return;
            }

            var rewards = part.Reward.ChildPacks;
            
            for (int i = 0; i < rewards.Count; i++)
            {
                // A chest hides as soon as its level is reached, so at level 6 a reward at level 6
                // is already hidden.
                if (m_LineEventItem.CurrentLevel >= rewards[i].Level)
                {
                    m_Chests[i].gameObject.SetActive(false);
                }
            }
            
            StartTimer();
            
            levelLabel.text = m_LineEventItem.CurrentLevel.ToString();
            progressBar.SetData(m_LineEventItem.CurrentLevel);
            
            parrot.transform.position = levelLabelParrotPosition.position;
        }

        protected virtual void StartTimer()
        {
            // Stopping first keeps repeated opens from running two timers.
            timerUpdater.StopUpdater();
            timerUpdater.StartUpdater(UpdateTimerText, 1f);
        }

        protected void UpdateTimerText()
        {
            int secondsLeft = m_LineEventItem.GetSecondsLeft();
            // Negative values from GetSecondsLeft are shown as zero.
            secondsLeft = secondsLeft >= 0 ? secondsLeft : 0;
            if (secondsLeft >= 0)
            {
                TimeSpan timeSpan = new TimeSpan(0, 0, secondsLeft);
                int days = timeSpan.Days;
                int hours = timeSpan.Hours;
                // The largest non-zero unit picks the format. 90061 s shows 1 day 1 hour, 3700 s
                // shows 1 hour 1 minute, and 59 s shows 0 minutes 59 seconds.
                if (days != 0)
                {
                    string str = Language.Get("TimerFormat.Days", "Common");
                    timerTextElement.text = string.Format(str, days, hours);
                }
                else if (hours != 0)
                {
                    string str = Language.Get("TimerFormat.Hours", "Common");
                    timerTextElement.text = string.Format(str, hours, timeSpan.Minutes);
                }
                else
                {
                    string str = Language.Get("TimerFormat.Minutes", "Common");
                    timerTextElement.text = string.Format(str, timeSpan.Minutes, timeSpan.Seconds);
                }

                // When the time left reaches zero, the view itself ends the event.
                if (secondsLeft == 0)
                {
                    m_LineEventItem.EndEvent();
                }
            }
        }
    }
}
