using System.Collections.Generic;
using UnityEngine;

namespace Business
{
    /// <summary>
    /// The businesses of the zoo as nodes, the quest that opens the business feature and the
    /// business whose upgrade tutorial runs first.
    /// </summary>
    public class BusinessSettings : ScriptableObject
    {
        public string questIDToUnlockBusiness;
        public string buildingFUEName;
        public string upgradeFUEKey;

        public List<BusinessNode> businesses = new List<BusinessNode>();

        /// <summary>
        /// Adds a new item for each business node to items, in node order.
        /// </summary>
        public void SetBusinessItems(List<BusinessItem> items)
        {
            for (int i = 0; i < businesses.Count; i++)
            {
                if (businesses[i] != null)
                {
                    items.Add(businesses[i].GetBuilding());
                }
            }
        }
    }
}
