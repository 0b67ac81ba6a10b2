/*
 * Feeds a grid with FolderFileNodeViewModel items held in a plain array. Count and the indexer
 * read that array, GetView reuses a recycled ViewItem or creates one for the context and session,
 * and then binds the view model for the position. Dispose drops the array and context once, after
 * which Count reports 0.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Mobile.Interfaces;
using Mobile.ViewModels;

namespace Mobile.Android.Renderer.PictureGrid
{
    class ImageAdapter : BaseAdapter<FolderFileNodeViewModel>, IDisposable
    {
        bool disposed;

        Context context;
        readonly ISession session;

        /// <summary>
        /// The session is kept for the whole adapter lifetime and handed to every new ViewItem.
        /// </summary>
        public ImageAdapter(FolderFileNodeViewModel[] items, Context context, ISession session)
        {
            this.session = session;
            Items = items;
            this.context = context;
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;

                // With Items cleared, Count returns 0, so a grid that asks again sees no rows.
                Items = null;
                context = null;
            }

            base.Dispose(disposing);
        }

        public override int Count
        {
            get
            {
                return Items != null ? Items.Length : 0;
            }
        }

        public override FolderFileNodeViewModel this[int index]
        {
            get { return Items[index]; }
        }

        internal FolderFileNodeViewModel[] Items { get; set; }

        /// <summary>
        /// The cast on reuse relies on recycled views having been created by this method as
        /// ViewItem.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewItem img;

            // if it's not recycled, initialize some attributes
            if (convertView == null)
            {  
                img = new ViewItem(context, session);
            }
            else
            {
                img = (ViewItem)convertView;
            }

            FolderFileNodeViewModel vm = Items[position];

            img.SetViewModel(vm);

            return img;

        }

        /// <summary>
        /// The id is just the position, so ids follow positions, not items, when Items is replaced.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
