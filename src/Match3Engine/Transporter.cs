using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A cell of a conveyor stream: the stream's number, its length and whether this cell is the
    /// stream's head.
    /// </summary>
    public class Transporter : MonoBehaviour
    {
        public int streamNum;
        public int streamLength;
        public bool head;
    }
}
