/*
 * Supplies path and photo-ID pairs for one local instance to the FolderNameIndexer base by
 * overriding GetData, which reads them from the ICameraRollDatabase service resolved when the
 * indexer is constructed.
 */
using System;
using System.Collections.Generic;

using BaseServer.Core.SAL.Helper;

using SharedClasses;
using SharedClasses.DependencyResolver;

using Debug = System.Diagnostics.Debug;

namespace Components.Cameraroll.Classes
{
    internal class AlbumIndexer : FolderNameIndexer
    {
        private ICameraRollDatabase DAL;
        private Guid localInstanceId;

        public AlbumIndexer(Guid localInstanceId)
        {
            this.localInstanceId = localInstanceId;
            DAL = Resolver.Resolve<ICameraRollDatabase>();
        }

        protected override List<Tuple<string, long>> GetData()
        {
            return DAL.GetPhotoPathIds(localInstanceId);
        }
    }
}
