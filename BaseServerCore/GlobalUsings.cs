// Short names the sources write for SharedClasses namespaces.
global using DependencyResolver = SharedClasses.DependencyResolver;

// Namespaces that the sources import but that hold no type this project uses.
namespace BaseServer.Core.SAL.FolderWatcher { }
namespace BaseServer.Core.SAL.Transfers.SenderClientEndpoint { }
namespace BaseServer.TransportObjects.Api { }
namespace BaseServer.TransportObjects.App { }
namespace BaseServer.TransportObjects.Authentication { }
namespace BaseServer.TransportObjects.Cameraroll.QueryConstraints { }
namespace BaseServer.TransportObjects.Core { }
namespace BaseServer.TransportObjects.DAL { }
namespace BaseServer.TransportObjects.FilesFolders.SAL { }
namespace BaseServer.TransportObjects.MediaServices.Size { }
namespace BaseServer.TransportObjects.Operations.ThumbnailRequest { }
namespace BaseServer.TransportObjects.Photos { }
namespace BaseServer.TransportObjects.PropertyPages { }
namespace BaseServer.TransportObjects.Serialization { }
namespace BaseServer.TransportObjects.Streaming { }
namespace BaseServer.TransportObjects.TL.TransportObjects.IDB { }
namespace BaseServer.TransportObjects.TL.TransportObjects.Media { }
namespace BaseServer.TransportObjects.Tunnel.RequestReply { }
namespace BaseServer.TransportObjects.User { }
namespace SharedClasses.CallbackInterfaces { }
namespace SharedClasses.Commands { }
namespace SharedClasses.Configuration { }
namespace SharedClasses.IO { }
namespace SharedClasses.Misc { }
namespace SharedClasses.NetworkObjects { }
namespace SharedClasses.Singleton { }
namespace SharedClasses.RestTransportObjects.APIv1.File { }
namespace SharedClasses.RestTransportObjects.APIv1.MetaData { }
namespace SharedClasses.RestTransportObjects.APIv1.User.Groups { }
