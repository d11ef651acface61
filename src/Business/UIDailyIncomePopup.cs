/*
 * Declares a business item limited to maxCount uses per day, tracked through a stored day number
 * and a counter. It also declares an empty class that XmlSerializer writes with the root element
 * name ItemCollection.
 */
using CyleTra;
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace Business
{
    public abstract class DailyBusinessItem : BusinessItem
    {
        public int day;
        public int counter;
        public int maxCount;

        /// <summary>
        /// Ready has a side effect: when today's day of month differs from day, it stores the new
        /// day and zeroes counter. Example: with day 14, today 15, counter 3 and maxCount 3, day
        /// becomes 15, counter becomes 0 and Ready returns true; on the same day with counter 3 it
        /// returns false.
        /// </summary>
        public override bool Ready()
        {
            DateTime datetime = DateTime.Now;
            if (datetime.Day != day)
            {
                day = System.DateTime.Now.Day;
                counter = 0;
            }
            if (counter < maxCount)
                return true;
            return false;
        }

        public override void Action()
        {
            base.Action();
        }

        public override void CloudAction()
        {
            base.CloudAction();
        }
    }

    [XmlRootAttribute("ItemCollection")]
    public class ItemContainer
    {
    }
}
