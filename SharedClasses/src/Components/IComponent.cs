using System;
using SharedClasses.Database;

namespace SharedClasses.Components
{
    /// <summary>
    /// A component of the instance, started with the way to reach its database.
    /// </summary>
    public interface IComponent
    {
        void StartComponent(Func<DatabaseList, IDB> getDatabaseLinkMethod);

        void StopComponent();
    }
}
