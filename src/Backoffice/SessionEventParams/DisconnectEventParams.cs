/*
 * Event named DISCONNECT carrying a list of resource slots with ids 1 to 5. Callers fill a slot by
 * id through resourceData[id].Set(key, amount). Each slot is serialized as two top-level members,
 * and unset slots still appear with an empty key and the value 0.
 */
using System;
using Backoffice.SessionData;

namespace Backoffice.SessionEventParams
{
    /// <summary>
    /// Отключение от сервера(выход из игровой сессии).
    /// </summary>
    [Serializable]
    public class DisconnectEventParams : EventParams
    {
        public string linked_player_id;//ID сетевого аккаунта при авторизации
        public int main_level;

        public AdditionalParamsSessionData resourceData;

        public DisconnectEventParams() : base()
        {
            this.event_name = "DISCONNECT";
            resourceData = new AdditionalParamsSessionData()
            {
                new SessionParam(1,"resource1_id","resource_amount_1"),
                new SessionParam(2,"resource2_id","resource_amount_2"),
                new SessionParam(3,"resource3_id","resource_amount_3"),
                new SessionParam(4,"resource4_id","resource_amount_4"),
                new SessionParam(5,"resource5_id","resource_amount_5"),
            };
        }
    }
}
