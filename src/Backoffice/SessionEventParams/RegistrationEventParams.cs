/*
 * Payload for the REGISTRATION event: a registration date held as a long, and the player's main
 * level.
 */
using System;
using Backoffice;

namespace Backoffice.SessionEventParams {
    [Serializable]
    public class RegistrationEventParams:EventParams {
        public long registration_date;
        public int main_level;

        public RegistrationEventParams() {
            event_name = "REGISTRATION";
        }

    }
}
