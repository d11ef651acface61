/*
 * Serializable list of event parameters that Analytics buffers into and storage writes out as one
 * JSON array.
 */
using System;
using System.Collections.Generic;
using Backoffice.SessionEventParams;
using UnityEngine;

namespace Backoffice
{
    [Serializable]
    public class BackofficeEventPack : List<EventParams>
    {

    }
}
