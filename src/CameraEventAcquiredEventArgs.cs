/*
 * Carries one acquired camera event to handlers: fields visible only inside the assembly hold the
 * values, and public getter-only properties expose them, so outside code can read the event but
 * not change it.
 */
using System;
using System.Runtime;

namespace Calrevia.CalreviaCamAPI.NET
{
    /// <summary>
    /// カメライベントAcquired引数
    /// </summary>
    public class CameraEventAcquiredEventArgs : EventArgs
    {
        /// <summary>
        /// No setters exist, so these fields can only be filled from code in the same assembly.
        /// </summary>
        internal CameraEventType eventType;
        internal int requestId;
        internal int eventId;
        internal UInt64 timestamp;
        internal IntPtr bufferPtr;
        /// <summary>
        /// reserved1 and reserved2 have no public property, so event handlers cannot read them.
        /// </summary>
        internal int reserved1;
        internal int reserved2;

        /// <summary>
        /// カメライベント種別
        /// </summary>
        public CameraEventType EventType
        {
            get
            {
                return eventType;
            }
        }

        /// <summary>
        /// リクエストID
        /// </summary>
        public int RequestId
        {
            get
            {
                return requestId;
            }
        }

        /// <summary>
        /// イベントID
        /// </summary>
        public int EventId
        {
            get
            {
                return eventId;
            }
        }

        /// <summary>
        /// タイムスタンプ
        /// </summary>
        public UInt64 Timestamp
        {
            get
            {
                return timestamp;
            }
        }

        /// <summary>
        /// カメライベント受信用バッファ情報(仕様外API)
        /// </summary>
        public IntPtr BufferPtr
        {
            // Hands back the raw pointer value as stored; this class has no code that reads,
            // copies or frees the memory behind it.
            get
            {
                return bufferPtr;
            }
        }
    }
}
