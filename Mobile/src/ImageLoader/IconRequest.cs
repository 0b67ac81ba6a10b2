/*
 * Request for one square icon or scaled image, queued by FolderFileNodeIconLoader.
 */
using System;
using System.Threading;

namespace Mobile.ImageLoader
{
    class IconRequest
    {
        internal string NodePath { get; set; }
        /// <summary>
        /// When true, only Width is used as the side of the square, and Height is left unset.
        /// </summary>
        internal bool SquareIcon { get; set; }
        internal int Width { get; set; }
        internal int Height { get; set; }
        internal DateTime MTime { get; set; }

        internal CancellationToken CancellationToken { get; set; }
        internal Action<byte[], CancellationToken> Callback { get; set; }
    }
}
