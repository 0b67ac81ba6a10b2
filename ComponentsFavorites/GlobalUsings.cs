// Namespaces that the sources import but that hold no type this project uses.
namespace BaseServer.Core.SAL.Extensions { }
namespace BaseServer.Core.Services { }
namespace SharedClasses.Chunks { }
namespace SharedClasses.DataAccess { }
namespace SharedClasses.RestTransportObjects.APIv1.Api { }
