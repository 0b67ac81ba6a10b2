using System;

namespace BaseServer.Core.SAL.Operations
{
    /// <summary>
    /// This Class is used for monitoring Move and Copy Folder.
    /// </summary>
    [Serializable]
    public class SALMoveCopyState : SALFileOperationStateInternal
    {
        #region Members

        /// <summary>
        /// Number of Proccessed Nodes
        /// </summary>
        public int ProcessedNodes { get; set; }

        private long receivedBytes = 0;
        /// <summary>
        /// Number of Bytes got Copyed and Wrote to the DestFile.
        /// </summary>
        public long ReceivedBytes
        {
            get
            {
                return receivedBytes;
            }
            set
            {
                receivedBytes = value;
            }
        }
        /// <summary>
        /// The Size of the Current File.
        /// </summary>
        public long OverallFileSize { get; set; }

        private long currentReceivedBytes = 0;
        /// <summary>
        /// Number of Bytes Copyed from Source to Dest in Currentl Item.
        /// </summary>
        public long CurrentReceivedBytes
        {
            get
            {
                return currentReceivedBytes;
            }
            set
            {
                currentReceivedBytes = value;
                CurrentProgress = OverallFileSize > 0 ? (double)CurrentReceivedBytes / OverallFileSize : 0d;
            }
        }

        private double currentItemSize = 0;
        /// <summary>
        /// Remaining part of the current item relative to the overall file size.
        /// </summary>
        public override double CurrentItemSize
        {
            get
            {
                return (currentItemSize - CurrentReceivedBytes) / (double)OverallFileSize;
            }
            set
            {
                currentItemSize = value;
            }
        }

        /// <summary>
        /// Ratio of received bytes to the overall file size, capped at 1.
        /// </summary>
        public override double Progress
        {
            get
            {
                if (OverallFileSize > 0)
                {
                    double result = (double)ReceivedBytes / (double)OverallFileSize;
                    if (result > 1d)
                        return 1d;

                    return result;
                }

                return 0d;
            }
        }
        #endregion
    }
}
