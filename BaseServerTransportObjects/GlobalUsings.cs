// Namespaces that the sources import but that hold no type this project uses.
namespace SharedClasses.Exceptions { }
namespace SharedClasses.Extensions { }
namespace SharedClasses.RestTransportObjects.APIv1.ResponseDictionaries { }
