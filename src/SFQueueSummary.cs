using System.Collections.Generic;
using System.Linq;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// Store and forward queue status information
    /// </summary>
    public class SFQueueSummary
    {
        /// <summary>
        /// Default constructor for SFQueueSummary
        /// </summary>
        public SFQueueSummary()
        {
            // Every field is zeroed except the five time fields, which keep the int default of 0.
            SFQueueName = "";
            SFMode = SFQueueMode.SFQueueModeNormal;
            primaryQueueSize = 0;
            primaryQueueTotalDataSize = 0;
            primaryQueuePercentageFull = 0.0f;
            overflowFileSize = 0;
            overflowFileTotalDataSize = 0;
            overflowPercentageFull = 0.0f;
            enqueueRate = 0.0f;
            dequeueRate = 0.0f;
            numberOfMessages = 0;
            isOverflowFilePreallocated = false;
        }

        /// <summary>
        /// Queue name of Store and Forward
        /// </summary>
        public string SFQueueName
        {
            get;
            set;
        }

        /// <summary>
        /// Operation mode of queue
        /// </summary>
        public SFQueueMode SFMode
        {
            get;
            set;
        }

        /// <summary>
        /// Primary queue is full or used up
        /// </summary>
        public int primaryQueueSize
        {
            // Despite its description, this holds a size, not a full/empty flag.
            get;
            set;
        }

        /// <summary>
        /// Current storage spage of primary queue, in bytes
        /// </summary>
        public int primaryQueueTotalDataSize
        {
            get;
            set;
        }

        /// <summary>
        /// Primary queue's use state, in %
        /// </summary>
        public float primaryQueuePercentageFull
        {
            get;
            set;
        }

        /// <summary>
        /// Overflow queue's file size, in Kbyte
        /// </summary>
        public int overflowFileSize
        {
            // Measured in Kbyte, while the data size below is in bytes; convert before comparing
            // the two.
            get;
            set;
        }

        /// <summary>
        /// Current storage space of overflow queue, in byte
        /// </summary>
        public int overflowFileTotalDataSize
        {
            get;
            set;
        }

        /// <summary>
        /// Overflow queue's use state, in %
        /// </summary>
        public float overflowPercentageFull
        {
            get;
            set;
        }

        /// <summary>
        /// Enqueue rate (average)
        /// </summary>
        public float enqueueRate
        {
            get;
            set;
        }

        /// <summary>
        /// Dequeue rate (average)
        /// </summary>
        public float dequeueRate
        {
            get;
            set;
        }

        /// <summary>
        /// Time of last message put
        /// </summary>
        public int enqueuedTime
        {
            get;
            set;
        }

        /// <summary>
        /// Time of last message pulled from queue
        /// </summary>
        public int dequeuedTime
        {
            get;
            set;
        }

        /// <summary>
        /// Time of last message been sent
        /// </summary>
        public int sentTime
        {
            get;
            set;
        }

        /// <summary>
        /// Time of message send start
        /// </summary>
        public int lastForwardStartTime
        {
            get;
            set;
        }

        /// <summary>
        /// Time of message send end
        /// </summary>
        public int lastForwardEndTime
        {
            get;
            set;
        }

        /// <summary>
        /// Total number of messages in the queue
        /// </summary>
        public int numberOfMessages
        {
            get;
            set;
        }

        /// <summary>
        /// Check if the overflow file is preallocated (i.e. an empty file filled to the maximum size).
        /// </summary>
        /// <returns>True if the overflow queue is preallocated, False otherwise.</returns>
        public bool isOverflowFilePreallocated
        {
            get;
            set;
        }
    }
}
