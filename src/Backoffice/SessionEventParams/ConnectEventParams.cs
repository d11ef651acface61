using System;

namespace Backoffice.SessionEventParams
{
    /// <summary>
    /// Подключение к серверу(вход в игровую сессию).
    /// </summary>
    [Serializable]
    public class ConnectEventParams : EventParams
    {
        public int mobile_connect_type_id;
        public int main_level;

        public ConnectEventParams() : base()
        {
            // Sent to the server as event_name.
            this.event_name = "CONNECT";
        }
    }
}
